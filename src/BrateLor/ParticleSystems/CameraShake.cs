/*
 * Option lists for a demo camera shake: the amplitude curve, whether position or rotation shakes,
 * and how amplitude changes over distance; the first member of each list is zero and is the
 * default.
 */
using UnityEngine;
namespace BrateLor.ParticleSystems
{
    namespace Demos
    {
        public enum CameraShakeAmplitudeCurve
        {
            Constant,
            FadeInOut25,
            FadeInOut50,
            FadeInOut75
        }

        public enum CameraShakeTarget
        {
            Position,
            Rotation
        }

        public enum CameraShakeAmplitudeOverDistanceCurve
        {
            Constant,
            LinearFadeIn,
            LinearFadeOut
        }
    }
}
