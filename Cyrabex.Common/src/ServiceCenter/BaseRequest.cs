namespace Cyrabex.Common.ServiceCenter
{
    /// <summary>
    /// Base of a POST body; RestServiceHelper.PostJson sends it as JSON.
    /// </summary>
    public class BaseRequest
    {
    }
}
