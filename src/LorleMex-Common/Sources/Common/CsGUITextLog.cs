using System.Collections.Generic;
using UnityEngine;

namespace LorleMex
{
	// An on-screen log for test mode: keeps the last logSize lines, with a colour and a screen corner.
	// Nothing draws GUI text here, so a changed log is written to the debug log.
	public class CsGUITextLog : MonoBehaviour
	{
		private int logSize = 5;
		private Color logColor = Color.white;
		private TextAnchor logPosition = TextAnchor.UpperLeft;
		private List<string> lines = new List<string>();
		private string text = string.Empty;

		public void SetLogSize(int logSize)
		{
			this.logSize = logSize;
		}

		public void SetLogColor(Color logColor)
		{
			this.logColor = logColor;
		}

		public void SetLogPosition(TextAnchor logPosition)
		{
			this.logPosition = logPosition;
		}

		public void Log(string line)
		{
			lines.Add(line);
			while (lines.Count > logSize)
			{
				lines.RemoveAt(0);
			}
			string newText = string.Join("\n", lines.ToArray());
			if (newText != text)
			{
				text = newText;
				Debug.Log(text);
			}
		}
	}
}
