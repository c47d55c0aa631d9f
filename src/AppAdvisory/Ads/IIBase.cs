/*
 * Shared base of the ad interfaces here: a setup call and a name.
 */
using UnityEngine;

namespace AppAdvisory.Ads
{
    public interface IIBase
    {
        void Init();

        string Name();
    }
}
