// Stand-in for the outside ServerX library, which can't be had here: only the type that
// AddNewClient uses, its members in the order of the dialog's connection mode combo.
namespace ServerX
{
    public enum ConnectionProxyType
    {
        VPT_NONE = 0,
        VPT_SOCKS5 = 1,
        VPT_HTTP = 2
    }
}
