/// <summary>
/// Identifiers for user-info, forced-update and Google Pay payload operations, numbered from zero.
/// </summary>
public enum PID
{
	USERINFO_REGIST,
	USERINFO_GET,
	USER_FORCED_UPDATE,
	GOOGLEPAY_MAKEPAYLOAD,
	GOOGLEPAY_CHECKPAYLOAD,
	GOOGLEPAY_REQUESTITEM,
}
