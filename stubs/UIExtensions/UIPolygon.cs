// Stand-in for UnityEngine.UI.Extensions.UIPolygon (Unity UI Extensions), written from the game's calls.
using System;

namespace UnityEngine.UI.Extensions
{
    /// <summary>
    /// A regular polygon graphic whose corners sit at VerticesDistances (0..1 of the radius). Holds
    /// the shape as state; VerticesDistances grows to hold one entry per side.
    /// </summary>
    public class UIPolygon : MaskableGraphic
    {
        public float thickness = 5f;
        public float[] VerticesDistances = new float[3];
        [SerializeField]
        private int _sides = 3;

        public int sides
        {
            get { return _sides; }
            set
            {
                _sides = value;
                if (VerticesDistances == null || VerticesDistances.Length < value)
                {
                    Array.Resize(ref VerticesDistances, value);
                }
            }
        }

        public void DrawPolygon(int newSides, float[] distances)
        {
            VerticesDistances = distances;
            sides = newSides;
            SetAllDirty();
        }
    }
}
