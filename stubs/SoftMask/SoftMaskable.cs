// Stand-in for Coffee.UISoftMask (SoftMaskable): a component that can be enabled, no masking. Not its code.
using UnityEngine;

namespace Coffee.UISoftMask
{
    public class SoftMaskable : MonoBehaviour { }
}
