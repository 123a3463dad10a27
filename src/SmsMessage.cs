/*
 * Phone number and text of one SMS, both fixed at construction, plus a mutable Properties
 * dictionary for extra values.
 */
using System.Collections.Generic;

using Volo.Abp;

namespace EvreVex.Vcp.Sms
{
    public class SmsMessage
    {
        public string PhoneNumber { get; }

        public string Text { get; }

        public IDictionary<string, object> Properties { get; }

        public SmsMessage(string phoneNumber, string text)
        {
            // Check throws for null or blank input and returns the value otherwise.
            PhoneNumber = Check.NotNullOrWhiteSpace(phoneNumber, nameof(phoneNumber));
            Text = Check.NotNullOrWhiteSpace(text, nameof(text));
            Properties = new Dictionary<string, object>();
        }
    }
}
