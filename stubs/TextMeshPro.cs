// Stand-in for TextMesh Pro: the text component with colour, number formatting, visible-character limit, anchor and bounds.
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

namespace TMPro
{
    public enum AnchorPositions { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight, BaseLine }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMeshPro : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
        public float fontSize = 36;
        public int maxVisibleCharacters = 99999;
        public AnchorPositions anchor = AnchorPositions.Center;

        public Bounds bounds
        {
            get { return new Bounds(Vector3.zero, new Vector3(text.Length * fontSize * 0.5f, fontSize, 0)); }
        }

        // {0} is the number without decimals; {0:N} with N decimals.
        public void SetText(string format, float arg0)
        {
            text = Regex.Replace(format, @"\{0(?::(\d))?\}", m =>
            {
                int decimals = m.Groups[1].Success ? m.Groups[1].Value[0] - '0' : 0;
                return Math.Round(arg0, decimals, MidpointRounding.AwayFromZero).ToString("F" + decimals, CultureInfo.InvariantCulture);
            });
        }
    }
}
