/*
 * Callback shape for an engage reply: response text, status code, error text.
 */
namespace DeltaDNA
{
	public delegate void EngageResponse(string response, int statusCode, string error);
}
