/*
 * Local PIN checks with no service call. Each method raises UIEventEnd synchronously, before it
 * returns. PinSettingButtonClick requires both entries to be present and equal.
 */
namespace Cyrabex.Common.CommonTasks
{
    /// <summary>
    /// Local PIN checks; both end at once.
    /// </summary>
    public class PINTask : BaseTask
    {
        public void PinSettingButtonClick(string newPin, string rePin)
        {
            if (string.IsNullOrEmpty(newPin) || string.IsNullOrEmpty(rePin))
                OnProcessComplete(string.Empty, "Please enter the PIN twice.", null);
            else if (newPin != rePin)
                OnProcessComplete(string.Empty, "The PINs do not match.", null);
            else
                OnProcessComplete("success", null, null);
        }

        public void PinButtonClick(string entered, string stored)
        {
            // An empty entry fails even when the stored PIN is empty too.
            if (string.IsNullOrEmpty(entered) || entered != stored)
                OnProcessComplete(string.Empty, "The PIN is incorrect.", null);
            else
                OnProcessComplete("success", null, null);
        }
    }
}
