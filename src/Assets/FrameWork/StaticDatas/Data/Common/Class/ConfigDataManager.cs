/*
 * Binds StaticBase to ConfigData, looked up by string names elsewhere.
 */
using UnityEngine;

namespace Leaf.Data
{
    public class ConfigDataManager : EvtaRio.Library.StaticBase<string, ConfigData, ConfigDataManager>
    {

    }
}
