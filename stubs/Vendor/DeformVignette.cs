// Stands in for Quabetec's DeformVignette camera image effect: a Behaviour holding its vignette setting.
using UnityEngine;

namespace Quabetec
{
    public class DeformVignette : Behaviour
    {
        /// <summary>The vignette's centre and radius values (GaragePanel sets them for its guides).</summary>
        public Vector4 vignetteCenterRadius;
    }
}
