using System.ComponentModel;

namespace nsoftware.Sys.Internal.Private
{
    /// <summary>
    /// Operational state of an interface (IF_OPER_STATUS), as read by IP_ADAPTER_ADDRESSES.getOperState.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    enum IF_OPER_STATUS
    {
        IfOperStatusUp = 1,
        IfOperStatusDown = 2,
        IfOperStatusTesting = 3,
        IfOperStatusUnknown = 4,
        IfOperStatusDormant = 5,
        IfOperStatusNotPresent = 6,
        IfOperStatusLowerLayerDown = 7
    }

    /// <summary>
    /// How an interface connects (NET_IF_CONNECTION_TYPE), as read by getConnectionType.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    enum NET_IF_CONNECTION_TYPE
    {
        NetIfConnectionDedicated = 1,
        NetIfConnectionPassive = 2,
        NetIfConnectionDemand = 3,
        NetIfConnectionMaximum = 4
    }

    /// <summary>
    /// Origin of an address prefix (IP_PREFIX_ORIGIN), as read by IP_ADAPTER_UNICAST_ADDRESS.getPrefixOrigin.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    enum IP_PREFIX_ORIGIN
    {
        IpPrefixOriginOther = 0,
        IpPrefixOriginManual = 1,
        IpPrefixOriginWellKnown = 2,
        IpPrefixOriginDhcp = 3,
        IpPrefixOriginRouterAdvertisement = 4,
        IpPrefixOriginUnchanged = 16
    }

    /// <summary>
    /// Origin of an address suffix (IP_SUFFIX_ORIGIN), as read by getSuffixOrigin.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    enum IP_SUFFIX_ORIGIN
    {
        IpSuffixOriginOther = 0,
        IpSuffixOriginManual = 1,
        IpSuffixOriginWellKnown = 2,
        IpSuffixOriginDhcp = 3,
        IpSuffixOriginLinkLayerAddress = 4,
        IpSuffixOriginRandom = 5,
        IpSuffixOriginUnchanged = 16
    }

    /// <summary>
    /// Duplicate-address-detection state of an address (IP_DAD_STATE), as read by getDadState.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    enum IP_DAD_STATE
    {
        IpDadStateInvalid = 0,
        IpDadStateTentative = 1,
        IpDadStateDuplicate = 2,
        IpDadStateDeprecated = 3,
        IpDadStatePreferred = 4
    }
}
