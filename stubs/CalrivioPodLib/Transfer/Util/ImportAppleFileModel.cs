// Stand-in for the device library: one file to import to the device.
namespace CalrivioPodLib.Transfer.Util
{
    public class ImportAppleFileModel
    {
    }
}
