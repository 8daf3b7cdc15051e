// Stand-in for the Energy Bar Toolkit plug-in: a bar that keeps its value; nothing is drawn.
using System;
using UnityEngine;

namespace EnergyBarToolkit
{
    public class EnergyBar : MonoBehaviour
    {
        public float valueF = 1;
        public void SetValueF(float value) => valueF = Math.Clamp(value, 0, 1);
    }

    public class EnergyBarRenderer : MonoBehaviour { }
}
