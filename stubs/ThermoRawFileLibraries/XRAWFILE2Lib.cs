// Stand-in for the Xcalibur XRawfile COM library (XRAWFILE2Lib), which only the instrument maker
// ships for Windows. It reads the same plain-text raw file as the MSFileReaderLib stand-in.
namespace XRAWFILE2Lib
{
	public class XRawfileClass : MSFileReaderLib.MSFileReader_XRawfileClass
	{
	}
}
