// Stand-in for the ABP framework's Volo.Abp.ObjectExtending package, which no package registry
// serves: only the type that EvreVex.Vcp.Sms derives from.
using System;

namespace Volo.Abp.ObjectExtending
{
    [Serializable]
    public class ExtensibleObject
    {
    }
}
