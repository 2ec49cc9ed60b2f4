// The board part of the host's screen: the grid, the limits, the objectives and the power bars.
using System;
using UnityEngine;

namespace Host
{
    public static class BoardView
    {
        public static void Look(Action<string> say)
        {
        }

        public static GameObject TokenAt(int c, int r)
        {
            var b = Board.board;
            if (b == null || b.Tabs == null || c < 0 || r < 0 || c >= b.Tabs.GetLength(0) || r >= b.Tabs.GetLength(1)) return null;
            var t = b.Tabs[c, r] == null ? null : b.Tabs[c, r].Token;
            return t == null ? null : t.gameObject;
        }

        public static GameObject PowerIcon(int bar)
        {
            return null;
        }
    }
}
