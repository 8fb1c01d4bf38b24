/*
 * Builds one mesh that draws a string using glyphs from a list of fonts: for each character, the
 * first font that has it supplies the glyph, and each font gets its own submesh and material.
 * Property setters only set dirty flags; Commit or Init then does the work. UpdateBuffers
 * reallocates every array, with sizes based on maxChars. UpdateText refills positions, UVs and
 * per-font triangle lists. UpdateColors rewrites the vertex colors. FillTextData wraps the text,
 * lays out one four-vertex quad per character and shifts each finished line sideways for the
 * anchor; line height always comes from the first font.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("2D Toolkit/Text/tk2dTextMesh")]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
[ExecuteInEditMode]
public class tk2dMultiFontTextMesh : MonoBehaviour, tk2dRuntime.ISpriteCollectionForceBuild
{
	// Font to use
	public List<tk2dFontData> fonts;
	
	[SerializeField] string _text;
	/// <summary>
	/// Output of WrapText, with wrap line breaks inserted; layout and character counts read this,
	/// not _text.
	/// </summary>
	string FormattedText = string.Empty;	// formatted for rendering
	
	[SerializeField] Color _color = Color.white;
	[SerializeField] Color _color2 = Color.white;
	[SerializeField] bool _useGradient = false;
	
	[SerializeField] TextAnchor _anchor = TextAnchor.LowerLeft;
	[SerializeField] bool _inlineStyling = false; // Allow styling within text

	[SerializeField] Vector3 _scale = new Vector3(1.0f, 1.0f, 1.0f);

	public bool pixelPerfect = false;
	/// <summary>
	/// Each character takes 4 vertices and 6 triangle indices, so the arrays hold _maxChars*4 and
	/// _maxChars*6 entries.
	/// </summary>
	[SerializeField] int _maxChars = 16;	// This is limited in order to maintain speed, and attempts to form vertex buffer are ignored once this limit is exceeded.
	public float spacing = 0.0f;
	public float lineSpacing = 0.0f;
	[SerializeField] bool _wordWrap = false;
	[SerializeField] float _wrapDistance = 1.0f;

	Vector3[] vertices;
	Vector2[] uvs;
	Vector2[] uv2;
	Color[] colors;
	int[] triangles;

	Mesh mesh;
	MeshFilter meshFilter;
	MeshRenderer meshRenderer;

	/// <summary>
	/// Flags accumulate with |= until a rebuild clears them to UpdateNone.
	/// </summary>
	[System.Flags]
	enum UpdateFlags
	{
		UpdateNone = 0,
		UpdateText = 1, // update text, takes care of positions too
        UpdateColors = 2, // just the colors
        UpdateBuffers = 4, // full update, including buffers
	}

	/// <summary>
	/// Starts with a full update so the first Init allocates the buffers.
	/// </summary>
	UpdateFlags updateFlags = UpdateFlags.UpdateBuffers;
	
	string awakeText;
	public string text
	{
		get { return _text; }
		set { _text = value; updateFlags |= UpdateFlags.UpdateText; }
	}
	public bool wordWrap {
		get { return _wordWrap; }
		set {
			_wordWrap = value;
			updateFlags |= UpdateFlags.UpdateText;
		}
	}

	public float wrapDistance {
		get { return _wrapDistance; }
		set {
			_wrapDistance = value;
			updateFlags |= UpdateFlags.UpdateText;
		}
	}

	public Color color { get {
		return _color;
	} set {
		_color = value;
		updateFlags |= UpdateFlags.UpdateColors;
	}}
	public Color color2 { get {
		return _color2;
	} set {
		_color2 = value;
		updateFlags |= UpdateFlags.UpdateColors;
	}}
	public bool useGradient { get {
		return _useGradient;
	} set {
		_useGradient = value;
		updateFlags |= UpdateFlags.UpdateColors;
	}}

	public TextAnchor anchor { get {
		return _anchor;
	} set {
		_anchor = value;
		updateFlags |= UpdateFlags.UpdateText;
	}}
	public Vector3 scale { get {
		return _scale;
	} set {
		_scale = value;
		updateFlags |= UpdateFlags.UpdateText;
	}}

	public int maxChars { get {
		return _maxChars;
	} set {
		_maxChars = value;
		updateFlags |= UpdateFlags.UpdateBuffers;
	}}
	
	/// <summary>
	/// Sets the flag only when the value changes; writing the public field spacing directly sets no
	/// flag.
	/// </summary>
	public float Spacing
	{
		get { return spacing; }
		set {
			if (spacing != value) {
				spacing = value; updateFlags |= UpdateFlags.UpdateText;
			}
		}
	}
	
	public float LineSpacing
	{
		get { return lineSpacing; }
		set {
 			if (lineSpacing != value) {
				lineSpacing = value; updateFlags |= UpdateFlags.UpdateText;
			}
		}
	}
	
	void Awake()
	{
		awakeText = _text;
		// Runs before Init because it assigns scale through the property, so the first build
		// already uses the pixel-perfect scale.
		if (pixelPerfect)
			MakePixelPerfect();
		
		updateFlags = UpdateFlags.UpdateBuffers;
		Init();
	}

    protected void OnDestroy()
    {
		if (meshFilter == null)
		{
			meshFilter = GetComponent<MeshFilter>();
		}
		// sharedmesh can be null at edit time
		if (meshFilter != null) {
			// Reads sharedMesh rather than mesh, since reading MeshFilter.mesh would create a new
			// instance just to destroy it.
			mesh = meshFilter.sharedMesh;
		}
        if (mesh)
        {
            DestroyImmediate(mesh, true);
            meshFilter.mesh = null;
        }
    }
	
	// Determine if there is a font with the correct character set
	bool HasFontWithChar(int idx) {
		foreach (var f in fonts)
		{
			if (f.useDictionary)
			{
				if (f.charDict.ContainsKey(idx))
					return true;
			}
			else {
				if (idx >= f.chars.Length)
					continue;
				else {
					if (f.chars[idx].advance != 0)
						return true;
				}
			}
		}
		
		return false;
	}
	
	// Get char from the array of fonts
	tk2dFontChar GetChar(int idx) {
		tk2dFontData _tmp = null;
		return GetChar(idx, out _tmp);
	}
	/// <summary>
	/// Fonts are searched in list order. For example, if font A is an array of 128 chars and font B
	/// is a dictionary holding 0x4E00, a request for 0x4E00 skips A as out of range and returns B's
	/// glyph. An array entry with zero advance falls through to later fonts.
	/// </summary>
	tk2dFontChar GetChar(int idx, out tk2dFontData outFont) {
		foreach (var f in fonts)
		{
			if (f.useDictionary)
			{
				if (f.charDict.ContainsKey(idx))
				{
					outFont = f;
					return f.charDict[idx];
				}
			}
			else {
				if (idx >= f.chars.Length)
					continue;
				else {
					outFont = f;
					if (f.chars[idx].advance != 0)
						return f.chars[idx];
				}
			}
		}
		
		outFont = null;
		return null;
	}
	
	/// <summary>
	/// A character with no font becomes 0, which is not '\n', so it is still counted. For example,
	/// "ab\nc" gives 3, capped at _maxChars.
	/// </summary>
	public int NumDrawnCharacters()
	{
		int charsDrawn = 0;
		for (int i = 0; i < FormattedText.Length && charsDrawn < _maxChars; ++i)
		{
			int c = FormattedText[i];
			if (!HasFontWithChar(c))
				c = 0;
			if (c != '\n')
				++charsDrawn;
		}
		return charsDrawn;
	}
	
	public int NumTotalCharacters()
	{
		int totalChars = 0;
		for (int i = 0; i < FormattedText.Length; ++i)
		{
			int c = FormattedText[i];
			if (!HasFontWithChar(c))
				c = 0;
			if (c != '\n')
				++totalChars;
		}
		return totalChars;
	}
	
	// Returns number of characters drawn
	// Will match text.Length in the default case
	int FillTextData()
	{
		// Apply formatting to text string
		WrapText();
		
		CollapseFonts();
		
		Vector2 meshDims = GetMeshDimensionsForString(FormattedText);
		float yOffset = GetYAnchorForHeight(meshDims.y);
		float xOffset = 0.0f;
		float ySpacing = 0.0f;
		int idx = 0;
		int lastAlignTarget = 0;
		
		// One triangle list per font, at the same index as in fonts; UpdateTriangles turns each
		// list into a submesh.
		triangleLists.Clear();
		foreach(var font in fonts)
		{
			triangleLists.Add(new List<int>());
		}
		
		for (int i = 0; i < FormattedText.Length && idx < _maxChars; ++i)
		{
			int c = FormattedText[i];
			tk2dFontData streamerFont = null;
			tk2dFontChar chr = GetChar(c, out streamerFont);
			
			// A character that no font supplies gets -1, so it adds no triangles.
			int atlasIdx = fonts.IndexOf(streamerFont);
			if(atlasIdx > -1 && atlasIdx < triangleLists.Count)
			{
				List<int> currentTriangleList = triangleLists[atlasIdx];
				//tris!
				currentTriangleList.Add(i*4);
				currentTriangleList.Add(i*4+1);
				currentTriangleList.Add(i*4+3);
				currentTriangleList.Add(i*4+2);
				currentTriangleList.Add(i*4);
				currentTriangleList.Add(i*4+3);
			}
			
			if (chr == null)
			{
				c = 0;
			}
			
			if (c == '\n')
			{
				// Alignment
				float lineWidth = xOffset;
				int align = idx;

				// Shifts the quads of the line that just ended, from lastAlignTarget up to idx, by
				// the anchor offset for its width. For example, a right anchor with a line width
				// of 5 moves them by -5.
				if( lastAlignTarget != align ) {
					float xAnchor = GetXAnchorForWidth(lineWidth);
					PostAlignTextData(lastAlignTarget, align, xAnchor);
				}
				lastAlignTarget = align;
				
				xOffset = 0.0f;
				ySpacing -= (fonts[0].lineHeight + lineSpacing) * _scale.y;

	            // The newline's quad gets zero UVs; its vertices are not written here.
	            uvs[idx * 4] = new Vector2(0, 0);
	            uvs[idx * 4 + 1] = new Vector2(0, 0);
	            uvs[idx * 4 + 2] = new Vector2(0, 0);
	            uvs[idx * 4 + 3] = new Vector2(0, 0);
	            	
				idx++;
			}
			else {
				// A character with no glyph still takes up a quad slot, but it writes no vertices
				// and does not advance xOffset.
				if (chr != null)
				{
					vertices[idx * 4] = new Vector3(xOffset + chr.p0.x * _scale.x, yOffset + ySpacing + chr.p0.y * _scale.y, 0);
		            vertices[idx * 4 + 1] = new Vector3(xOffset + chr.p1.x * _scale.x , yOffset + ySpacing + chr.p0.y * _scale.y, 0);
		            vertices[idx * 4 + 2] = new Vector3(xOffset + chr.p0.x * _scale.x, yOffset + ySpacing + chr.p1.y * _scale.y, 0);
		            vertices[idx * 4 + 3] = new Vector3(xOffset + chr.p1.x * _scale.x , yOffset + ySpacing + chr.p1.y * _scale.y, 0);

					// Flipped glyphs reassign the uv0/uv1 corners so that moving right on screen
					// moves along the texture's v axis instead of u.
					if (chr.flipped)
					{
			            uvs[idx * 4] = new Vector2(chr.uv1.x, chr.uv1.y);
			            uvs[idx * 4 + 1] = new Vector2(chr.uv1.x, chr.uv0.y);
			            uvs[idx * 4 + 2] = new Vector2(chr.uv0.x, chr.uv1.y);
			            uvs[idx * 4 + 3] = new Vector2(chr.uv0.x, chr.uv0.y);
					}
					else
					{
			            uvs[idx * 4] = new Vector2(chr.uv0.x, chr.uv0.y);
			            uvs[idx * 4 + 1] = new Vector2(chr.uv1.x, chr.uv0.y);
			            uvs[idx * 4 + 2] = new Vector2(chr.uv0.x, chr.uv1.y);
			            uvs[idx * 4 + 3] = new Vector2(chr.uv1.x, chr.uv1.y);
					}
					
					// For example, an advance of 10, spacing of 1 and _scale.x of 0.5 move the pen
					// by 5.5.
					xOffset += (chr.advance + spacing) * _scale.x;
				}
				
				++idx;
			}
		}
		
		// Align the rest of the string
		if (lastAlignTarget != idx)
		{
			float lineWidth = xOffset;
			int alignEnd = idx;
			float xAnchor = GetXAnchorForWidth(lineWidth);
			PostAlignTextData(lastAlignTarget, alignEnd, xAnchor);
		}

		return idx;
	}

    public void Init(bool force)
    {
		if (force)
			updateFlags |= UpdateFlags.UpdateBuffers;
		
        Init();
    }
	
	void CollapseFonts()
	{
		// Walks backwards so that each removal does not shift the indices still to be visited.
		for(int i = fonts.Count - 1; i >= 0; i--)
		{
			if(fonts[i] == null)
			{
				fonts.RemoveAt(i);
			}
		}		
	}
	
	void InitFontDictionaries()
	{
		CollapseFonts();
		
		foreach(var font in fonts)
		{
			font.InitDictionary();
		}
	}

    /// <summary>
    /// Does nothing when fonts is empty, or when no buffer update is pending and a mesh already
    /// exists.
    /// </summary>
    public void Init()
    {
		if(fonts.Count > 0)
		{
        	if ((updateFlags & UpdateFlags.UpdateBuffers) != 0 || mesh == null)
        	{
				InitFontDictionaries();
				var c = _color;
				var c2 = _useGradient ? _color2 : _color;
	            vertices = new Vector3[_maxChars * 4];
	            uvs = new Vector2[_maxChars * 4];
	            colors = new Color[_maxChars * 4];
	            triangles = new int[_maxChars * 6];

		        for (int i = 0; i < _maxChars * 4; i += 4) {
		            // Corners 0 and 1 get _color and corners 2 and 3 get the second color, which
		            // gives a gradient between the two glyph rows when _useGradient is set.
		            colors[i] = colors[i+1] = c;
		            colors[i+2] = colors[i+3] = c2;
				}
				
				int numDrawnChars = FillTextData();
				
	            // Setup triangles
	            for (int i = 0; i < numDrawnChars; ++i) {
		            triangles[i * 6] = (i * 4);
		            triangles[i * 6 + 1] = (i * 4 + 1);
		            triangles[i * 6 + 2] = (i * 4 + 3);
		            triangles[i * 6 + 3] = (i * 4 + 2);
		            triangles[i * 6 + 4] = (i * 4);
		            triangles[i * 6 + 5] = (i * 4 + 3);
				}
				
				// Everything else is degenerate
				for (int i = numDrawnChars; i < _maxChars; ++i)
				{
		            vertices[i * 4] = vertices[i * 4 + 1] = vertices[i * 4 + 2] = vertices[i * 4 + 3] = new Vector3(0, 0, 0);
		            uvs[i * 4] = uvs[i * 4 + 1] = uvs[i * 4 + 2] = uvs[i * 4 + 3] = new Vector2(0, 0);

			        colors[i*4+0] = colors[i*4+1] = c;
			        colors[i*4+2] = colors[i*4+3] = c2;
					
		            triangles[i * 6] = (i * 4);
		            triangles[i * 6 + 1] = (i * 4 + 1);
		            triangles[i * 6 + 2] = (i * 4 + 3);
		            triangles[i * 6 + 3] = (i * 4 + 2);
		            triangles[i * 6 + 4] = (i * 4);
		            triangles[i * 6 + 5] = (i * 4 + 3);
				}
				
                if (mesh == null)
                {
					if (meshFilter == null)
					{
						meshFilter = GetComponent<MeshFilter>();
					}
					if (meshRenderer == null)
					{
						meshRenderer = GetComponent<MeshRenderer>();
					}
					mesh = new Mesh();
					meshFilter.mesh = mesh;
				}
                mesh.vertices = vertices;
                mesh.uv = uvs;
				// Vertices are assigned before triangles so that every submesh index refers to an
				// existing vertex.
				UpdateTriangles();
                mesh.colors = colors;
                mesh.RecalculateBounds();
				
				updateFlags = UpdateFlags.UpdateNone;
			}
		}			
    }
	
	void WrapText() {
		// Each source line is split on spaces and empty words are dropped, so runs of spaces
		// become one. Words are measured, with spaces, until the running width reaches
		// wrapDistance; that word and the rest move to the start of the next line, and the loop
		// wraps that line in turn. For example, with a limit of 10, words of width 4 and 6 and a
		// space of width 1, "aa bbb cc" reaches 11 at "bbb", so "bbb cc" moves down.
		if(wordWrap) {
			_wrapDistance = Mathf.Max(_wrapDistance, 0.0001f);
			
			var arr = new List<string>(_text.Split('\n'));
			int NLen = arr.Count;
			for(int n = 0; n < NLen; n++) {
				var curline = arr[n];
                            
				var wordArr = new List<string>(curline.Split(' '));

				float wordXPos = 0;
				int wordArrLen = wordArr.Count;
				string wordStr;
				float wordLen;

				List<string> split;

				for(int i = wordArr.Count-1;i >= 0;i--) {
					if(wordArr[i] == string.Empty) wordArr.RemoveAt(i);
				}
				wordArrLen = wordArr.Count;

				float spaceWidth = GetMeshDimensionsForString(" ").x;

				for(int j = 0; j < wordArrLen; j++) {
					wordStr = wordArr[j];
					wordLen = GetMeshDimensionsForString(wordStr).x;

					if(j > 0) wordLen += spaceWidth;
					wordXPos += wordLen;

					if(wordXPos >= wrapDistance) {
						// Setting j to 1 keeps an overlong first word alone on its line and moves
						// only the words after it.
						if(j == 0) j = 1; // if first and already too long, just cut it off and continue on the next line.
						if(j < wordArr.Count) {
							split = wordArr.GetRange(j, wordArr.Count-j);
							wordArr.RemoveRange(j, wordArr.Count-j);

							var joinedSplit = string.Join(" ", split.ToArray());
							if(n == arr.Count-1) { // last line
								arr.Add(string.Empty);
								NLen++;
							} else {
								// When prepending to an existing line, a space is added so the
								// moved words stay separated from that line's first word.
								joinedSplit += " ";
							}
							
							arr[n+1] = joinedSplit + arr[n+1];
						}
						break;
					}
				}
				
				var arrArr = wordArr.ToArray();
				arr[n] = string.Join(" ", arrArr, 0, arrArr.Length);
			}
			
			var arrArr2 = arr.ToArray();
                        
			FormattedText = string.Join('\n'.ToString(), arrArr2, 0, arrArr2.Length);
		} else {
			FormattedText = _text;
		}
	}

	List<List<int>> triangleLists = new List<List<int>>();
	/// <summary>
	/// Submesh i uses fonts[i].material, so triangleLists must have been built from the current,
	/// already collapsed font list.
	/// </summary>
	void UpdateTriangles()
	{
		mesh.subMeshCount = triangleLists.Count;
		var mats = new Material[triangleLists.Count];
		for(int i=0; i < triangleLists.Count;i++)
		{
			mats[i] = fonts[i].material;
			mesh.SetTriangles(triangleLists[i].ToArray(), i);
		}
		
		meshRenderer.sharedMaterials = mats;
	}

    public void Commit()
    {
		InitFontDictionaries();
		
        if ((updateFlags & UpdateFlags.UpdateBuffers) != 0 || mesh == null) 
        {
            Init();
        }
        else
        {
	        // The text path rewrites positions, UVs and triangles but leaves colors alone; the
	        // color path below rewrites every vertex color.
	        if ((updateFlags & UpdateFlags.UpdateText) != 0) {
				int numDrawnChars = FillTextData();
		
				// Everything else is degenerate
				for (int i = numDrawnChars; i < _maxChars; ++i)
				{
		            vertices[i * 4] = vertices[i * 4 + 1] = vertices[i * 4 + 2] = vertices[i * 4 + 3] = new Vector3(0, 0, 0);
				}
				
				mesh.vertices = vertices;
				mesh.uv = uvs;
				UpdateTriangles();
			}
			
	        if ((updateFlags & UpdateFlags.UpdateColors) != 0)
	        {
	            Color c = _color;
	            Color c2 = _useGradient ? _color2 : _color;
	            
	            for (int i = 0; i < colors.Length; i += 4) {
	                colors[i] = colors[i + 1] = c;
	                colors[i + 2] = colors[i + 3] = c2;
	            }
	            
	            mesh.colors = colors;
	        }
		}

		updateFlags = UpdateFlags.UpdateNone;
    }

    // Using iterators would kill the garbage collector.
    // Do not convert this to using iterators
    Vector2 GetMeshDimensionsForString(string str) {
		float maxWidth = 0.0f;
		float width = 0.0f;
		float height = 0.0f;
		
		for (int i = 0, idx = 0; i < str.Length && idx < _maxChars; ++i) {
			int c = str[i];
			
			if (c == '\n') {
				maxWidth = Mathf.Max(width, maxWidth);
				width = 0.0f;
				height -= (fonts[0].lineHeight + lineSpacing) * _scale.y;
			}
			else {
				tk2dFontChar chr = GetChar(c);
				width += chr != null ? (chr.advance + spacing) * _scale.x : 0f;
				++idx;
			}
		}
		
		maxWidth = Mathf.Max(width, maxWidth);
		height -= (fonts[0].lineHeight + lineSpacing) * _scale.y;
		
		return new Vector2(maxWidth, height);
    }

    float GetYAnchorForHeight(float textHeight) {
		// TextAnchor runs from UpperLeft at 0 to LowerRight at 8, so /3 gives the row and %3 the
		// column; MiddleCenter (4) gives row 1 and column 1.
		int anchorY = ((int)_anchor / 3);	// 0 = top, 1 = middle, 2 = bottom
		
		// Work out where to anchor the y coordinate to
		float y0 = ((fonts[0].lineHeight + lineSpacing) * _scale.y);
		switch (anchorY)
		{
			case 0: return -y0;
			// textHeight is negative, so this raises the text by half its height. For example, a
			// height of -20 and y0 of 10 give 0.
			case 1: return -textHeight / 2 - y0;
			case 2: return -textHeight - y0;
		}
		
		return -y0;
    }
	
	float GetXAnchorForWidth(float lineWidth) {
		int anchorX = ((int)_anchor % 3); // 0 = left, 1 = center, 2 = right
		
		// Horizontal anchor
		switch (anchorX)
		{
			case 0: return 0.0f;
			case 1: return -lineWidth / 2.0f;
			case 2: return -lineWidth;
		}
		return 0;
	}

    /// <summary>
    /// Takes its scale from the pixel-perfect helper, then tk2dCamera, then the main camera, and
    /// stays at 1 if none exists. Each axis keeps its sign, and assigning through scale sets
    /// UpdateText.
    /// </summary>
    public void MakePixelPerfect()
    {
        float s = 1.0f;
        tk2dPixelPerfectHelper pph = tk2dPixelPerfectHelper.inst;
        if (pph)
        {
            if (pph.CameraIsOrtho) {
                s = pph.scaleK;
            }
            else {
                s = pph.scaleK + pph.scaleD * (transform.position.z);
            }
        }
        else if (tk2dCamera.inst != null)
        {
			// if there's no pixelperfecthelper and there's a tk2dCamera
			// exists, there's no need to calculate anything, is ortho,
			// we just multiply by the inverse orthosize.
			// also, let's not leak garbage, immediately use the
			// halfTargetHeight, which is the one we want.
			if(fonts[0].version < 1) {
				Debug.LogError("Need to rebuild font.");
			}
			s = fonts[0].invOrthoSize * fonts[0].halfTargetHeight;
        }
        else if (Camera.main)
        {
            if (Camera.main.isOrthoGraphic) {
                s = Camera.main.orthographicSize;
            }
            else {
                float t = transform.position.z - Camera.main.transform.position.z;
                s =  tk2dPixelPerfectHelper.CalculateScaleForPerspectiveCamera(Camera.main.fov, t);
            }
        }
        scale = new Vector3(Mathf.Sign(scale.x) * s, Mathf.Sign(scale.y) * s, Mathf.Sign(scale.z) * s);
    }
	
	private void PostAlignTextData(int targetStart, int targetEnd, float offsetX)
	{
		// Quads are four vertices each, so quad range [targetStart, targetEnd) covers vertex
		// indices targetStart*4 to targetEnd*4-1.
		for (int ipvd = targetStart*4; ipvd < targetEnd*4; ++ipvd) {
			Vector3 vert = vertices[ipvd];
			vert.x += offsetX;
			vertices[ipvd] = vert;
		}
	}
    #region ISpriteCollectionEditor
    public bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection)
    {
        // Returns true for every collection, so any forced rebuild reaches this mesh, and
        // ForceBuild reallocates all buffers.
        return true;
    }

    public void ForceBuild()
    {
        Init(true);
    }
    #endregion
}
