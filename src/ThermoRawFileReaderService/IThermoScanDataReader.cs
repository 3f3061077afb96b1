/*
 * Defines an enumerator-style scan reader, where MoveNext advances and Current yields scan data,
 * plus conversion warnings with a reset.
 */
using System.Collections.Generic;
using WcfRawDataReaderService;
namespace ThermoRawFileReaderService
{
    public interface IThermoScanDataReader
    {
        bool MoveNext();
        RemoteSideScanData Current { get; }

        void Close();
        IEnumerable<ConversionDetailsMessage> Warnings { get; }
        void ClearWarnings();
    }
}
