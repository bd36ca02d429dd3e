/*
 * HTTP authentication schemes a request can name: Basic, Digest, or Unknown.
 */
namespace BestHTTP.Authentication
{
	public enum AuthenticationTypes
	{
		Unknown,
		Basic,
		Digest
	}
}
