using UnityEngine;

namespace LorleMex
{
	// Keeps the TextMesh on its GameObject inside its width: breaks lines longer than maxLineLength at spaces.
	// Callers that change the text call Awake again.
	[RequireComponent(typeof(TextMesh))]
	public class CsTextMeshController : MonoBehaviour
	{
		[SerializeField]
		private int maxLineLength = 40;

		public void Awake()
		{
			TextMesh textMesh = GetComponent<TextMesh>();
			textMesh.text = BreakLines(textMesh.text);
		}

		private string BreakLines(string text)
		{
			string result = string.Empty;
			string[] lines = text.Split('\n');
			for (int i = 0; i < lines.Length; i++)
			{
				if (i > 0)
				{
					result += "\n";
				}
				result += BreakLine(lines[i]);
			}
			return result;
		}

		private string BreakLine(string line)
		{
			string result = string.Empty;
			string current = string.Empty;
			foreach (string word in line.Split(' '))
			{
				if (current.Length > 0 && current.Length + 1 + word.Length > maxLineLength)
				{
					result += current + "\n";
					current = word;
				}
				else
				{
					current = current.Length > 0 ? current + " " + word : word;
				}
			}
			return result + current;
		}
	}
}
