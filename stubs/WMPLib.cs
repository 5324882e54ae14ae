// Stand-in for the Windows Media Player interop namespace. It is empty: the WMP mode is never used.
namespace WMPLib {
}
