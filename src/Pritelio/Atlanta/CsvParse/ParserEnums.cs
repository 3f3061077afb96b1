namespace Pritelio.Atlanta.CsvParse
{
    /// <summary>
    /// Chooses what the parser does on a malformed line; only AdvanceToNextLine skips the error
    /// event.
    /// </summary>
    internal enum ParseErrorAction
    {
        /// <summary>
        /// When there is a parse or format exception, raise the error event
        /// </summary>
        RaiseEvent,

        /// <summary>
        /// When there is a parse or format exception, do not raise the error event and continue on the next line
        /// </summary>
        AdvanceToNextLine,

        /// <summary>
        /// When there is a parse or format exception, raise the error event and throw the exception.
        /// </summary>
        ThrowException
    }

    /// <summary>
    /// Applies when a record has fewer fields than expected; ReplaceByEmpty and ReplaceByNull
    /// differ only in the value handed back.
    /// </summary>
    internal enum MissingFieldAction
    {
        /// <summary>
        /// When a field is not found in the CSV file, generate a parse error
        /// </summary>
        ParseError,

        /// <summary>
        /// When a field is not found in the CSV file, use an empty string as the value instead
        /// </summary>
        ReplaceByEmpty,

        /// <summary>
        /// When a field is not found in the CSV file, use null as the value instead
        /// </summary>
        ReplaceByNull
    }

    /// <summary>
    /// ThrowException is the first member, so it is the zero value and the default for an unset
    /// field.
    /// </summary>
    internal enum RepeatedFieldHeaderAction
    {
        /// <summary>
        /// When a header field is repeated throw an exception. This is the default.
        /// </summary>
        ThrowException,

        /// <summary>
        /// Skip the repeated header field. Data from this field will not be available.
        /// </summary>
        SkipRepeatedField
    }
}
