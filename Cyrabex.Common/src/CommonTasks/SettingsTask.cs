/*
 * Validates the settings form in two parts and always ends with a LocalSettingsResponse. The PIN
 * part is checked only when any PIN field is filled. The service address counts as valid and
 * unchanged when it is empty or equals the stored one. Only a changed address with a valid PIN
 * part is probed remotely. Finish picks the message from the flags.
 */
using System.Collections.Generic;
using Cyrabex.Common.ServiceCenter;

namespace Cyrabex.Common.CommonTasks
{
    public class SettingsTask : BaseTask
    {
        /// <summary>
        /// Checks the PIN part and the service-address part of the form; always ends with a
        /// LocalSettingsResponse. A changed address is probed only when the PIN part is valid.
        /// </summary>
        public void ValidateSettingsData(Dictionary<SettingsDataTypes, string> data)
        {
            // Missing keys and null values both read as "", so an absent field behaves like an
            // empty one.
            string Value(SettingsDataTypes key) => data.TryGetValue(key, out var v) && v != null ? v : string.Empty;
            string current = Value(SettingsDataTypes.CurrentPIN), newPin = Value(SettingsDataTypes.NewPIN);
            string confirm = Value(SettingsDataTypes.ConfirmPIN), url = Value(SettingsDataTypes.ServiceURL).Trim();
            string pinMessage = null;
            var response = new LocalSettingsResponse();
            // All three PIN fields empty means no PIN change is attempted: the part is valid and
            // IsPINChanged stays false.
            if (current + newPin + confirm != string.Empty)
            {
                if (current != Value(SettingsDataTypes.StoredPIN))
                    pinMessage = "The current PIN is incorrect.";
                else if (newPin == string.Empty)
                    pinMessage = "Please enter a new PIN.";
                else if (newPin != confirm)
                    pinMessage = "The new PINs do not match.";
                else
                    response.IsPINChanged = true;
            }
            response.IsPINDataValid = pinMessage == null;
            // Compared after trimming, so " x " against a stored "x" counts as unchanged.
            response.IsCompanyIDValid = url == string.Empty || url == Value(SettingsDataTypes.StoredServiceURL).Trim();
            // No probe is made when the PIN part already failed (its message is reported) or when
            // the address is unchanged.
            if (!response.IsPINDataValid || response.IsCompanyIDValid)
            {
                Finish(response, pinMessage);
                return;
            }
            var validation = new ServiceURLValidationTask();
            validation.UIEventEnd += e =>
            {
                // A failed probe marks the address invalid; a successful one marks it valid and
                // changed.
                response.IsCompanyIDValid = response.IsCompanyIDChanged = e.Message == "success";
                Finish(response, e.UIMessage);
            };
            validation.ServiceURLValidation(url);
        }

        private void Finish(LocalSettingsResponse r, string error)
        {
            // error is null only when the PIN part passed and the probe gave no UIMessage; the
            // invalid-address message then fills in.
            if (!r.IsPINDataValid || !r.IsCompanyIDValid)
                OnProcessComplete(string.Empty, error ?? CommonAccess.InvalidServiceURLMessage, r);
            else
                OnProcessComplete("success", r.IsPINChanged && r.IsCompanyIDChanged ? "PIN and service address changed."
                    : r.IsPINChanged ? "PIN changed."
                    : r.IsCompanyIDChanged ? "Service address changed." : "Nothing to save.", r);
        }
    }
}
