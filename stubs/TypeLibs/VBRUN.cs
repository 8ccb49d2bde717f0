// Stand-in declarations for the VBRUN type library (the Visual Basic 6 runtime), which no folder
// of the product holds: only the types and members the product's files use.
namespace VBRUN
{
    public enum FormShowConstants
    {
        vbModeless = 0,
        vbModal = 1,
    }
}
