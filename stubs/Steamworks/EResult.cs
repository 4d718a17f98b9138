// Stand-in for the Steamworks enum EResult: result codes in callback structs.
namespace Steamworks
{
	public enum EResult
	{
		k_EResultOK = 1,
		k_EResultFail = 2,
		k_EResultInvalidParam = 8,
		k_EResultAccessDenied = 15,
	}
}
