/*
 * Defines how a raw file is read by controller and scan number, giving controller counts, spectrum
 * range, mass lists, retention times and scan filters.
 */
using System;
using WcfRawDataReaderService;
namespace ThermoRawFileReaderService
{
    public interface IRawFileReader
    {
        int GetNumberOfControllers();
        /// <summary>
        /// Selection takes both a detector value and a controller number.
        /// </summary>
        void SetCurrentController(int msDetector, int controllerNumber);
        int GetLastSpectrumNumber();
        int GetFirstSpectrumNumber();
        double[,] GetMassListFromScanNum(int scanNumber);
        TimeSpan RtFromScanNum(int currentSpectrum);
        string GetFilterForScanNum(int currentSpectrum);
        void Close();
        ConversionDetailsMessage NoControllersMessage { get; }
    }
    /// <summary>
    /// Invalid sits first, so it is the default value of an unset field.
    /// </summary>
    public enum ThermoScanType
    {
        Invalid, MS, MSZoom, Msms
    }
}
