// Stand-in for DevExpress (DevExpress.XtraEditors.DXErrorProvider): the error description a
// property check fills in.
namespace DevExpress.XtraEditors.DXErrorProvider
{
    public class ErrorInfo { }
}
