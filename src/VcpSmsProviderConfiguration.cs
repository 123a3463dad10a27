/*
 * Per-provider settings read by the default store; ExtensibleObject lets extra properties be
 * attached.
 */
using Volo.Abp.ObjectExtending;

namespace EvreVex.Vcp.Sms
{
    [System.Serializable]
    public class VcpSmsProviderConfiguration : ExtensibleObject
    {
        public VcpSmsProviderConfiguration()
        {
        }

        public string Name { get; set; }
        /// <summary>
        /// ResolveAsync sorts ascending, so the default of -1 puts unset providers before any Order
        /// of 0 or more.
        /// </summary>
        public int Order { get; set; } = -1;
        public string ServiceUrl { get; set; }
        public string AppKey { get; set; }
        public string AppSecret { get; set; }
        public string PhoneNumberPattern { get; set; } = ".*";
        public bool IsActive { get; set; } = true;

        public bool UseMessageHex { get; set; }
    }
}
