/*
 * Lays _Text out as glyph quads from _Font inside the local box _Bounds and puts the result in a
 * Mesh on this object's MeshFilter. Assigning text rebuilds through one of two methods. UpdateText
 * wraps by words and justifies every line but the last of each paragraph, while UpdateTextAsian,
 * used in AsiaMode, wraps by characters. Both gather vertices, colours, UVs and indices through
 * InsertChar, after which CreateTextMesh builds the mesh and UpdateBlend sets vertex alpha. Once
 * the local position leaves its Start value, Update re-runs that fade from each vertex's height.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TextJustify: MonoBehaviour  {
	
	public float size= 1.0f;
	public float lineSpacing;
	
	public Font _Font;
	public Bounds _Bounds;
	
	[HideInInspector]
	public string _Text;
	private MeshFilter meshFilter;
	private Mesh mesh;
	
	private List<Vector3> vertices= new List<Vector3>();
	private List<Vector3> normals= new List<Vector3>();
	private List<Color> colors= new List<Color>();
	private List<Vector2> uvs= new List<Vector2>();
	private List<int> indicies= new List<int>();
	
	private Vector3 karetka;
	
	private float real_size= 1.0f;
	private float total_height;
	private Bounds _Bounds2;
	private Vector3 org_pos;
	public bool UseBlend= false;
	public float ta= 0;
	public float taa= 0;
	public float tb= 0;
	
	public bool AsiaMode;
	
	public string text {
		get{ return _Text; }
		set {
			_Text = value;
			if (AsiaMode){
				UpdateTextAsian();
			}
			else{
			UpdateText();
			}
			// Runs after the rebuild and passes a new Dupa each time.
			if (onTextUpdated != null) onTextUpdated(new Dupa());
		}
	}
	
	public float height{
		get{ return total_height; }
	}
	
	public float bounds_height{
		get{ return _Bounds.size.y; }
	}
	
	private float blend_current_y= 0;	
	public Action<Dupa> onTextUpdated;
	
	
	public void setOnTextUpdatedHandler(Action<Dupa> a)
	{
		// Plain assignment drops any handler added earlier with +=.
		onTextUpdated= a;
	}
	
	private string[] split_data= new string[]{" "};
	private string[] split_data2= new string[]{"\r\n", "\n"};
	
	private void Start() {
		_Bounds2= _Bounds;
		
		// org_pos is the reference for UpdateBlend; text set before Start is blended against a
		// zero position.
		org_pos= transform.localPosition;
		
		_Font.textureRebuildCallback = new Font.FontTextureRebuildCallback(dupa);
	}
	
	public void dupa()
	{
	}
	
	private void Update() {
		// Moves within 0.01 of the starting position do not re-blend, so alpha stays as last
		// computed.
		if (Vector3.Distance(org_pos, transform.localPosition)>0.01f)
			UpdateBlend();
	}
	
	[ContextMenu("UpdateBlend")]
	public void UpdateBlend()
	{
		float o= org_pos.y;
		float y= transform.localPosition.y;
		
		// Skips when y has moved less than 0.01 since the last blend. CreateTextMesh resets
		// blend_current_y to -124 so that a fresh mesh gets blended.
		if (Mathf.Abs(blend_current_y-y)<0.01f) return;
		blend_current_y= y;
		for (int i=0; i!=colors.Count;i++) {
			Color a= Color.white;
			// ay is measured from the start line offset by the current y. Positive values shrink
			// by ta, negative ones become their size plus taa, and alpha is 1-ay^tb. With ta=0,
			// tb=2 and ay=0.5, alpha is 0.75; with UseBlend off every alpha is 1.
			float ay= o-vertices[i].y-y;
			if (ay>0)
				ay= Mathf.Abs(ay)-ta;
			else
				ay= Mathf.Abs(ay)+taa;
			
			a.a= Mathf.Clamp01(1-Mathf.Pow(ay, tb));
			if (UseBlend==false) a.a= 1;
			
			colors[i]= a;
		}
		
		if (mesh!=null) mesh.colors= colors.ToArray();
	}
	
	public void UpdateText()
	{
		// Paragraphs split on CRLF or LF line breaks. Words split on single spaces, so repeated
		// spaces give empty words that still add one space width.
		string[] em= _Text.Split(split_data2, StringSplitOptions.None);
		
		Bounds _Bounds2= new Bounds(_Bounds.center, Vector3.Scale( transform.lossyScale, _Bounds.size) );
		
		vertices.Clear();
		normals.Clear();
		colors.Clear();
		uvs.Clear();
		indicies.Clear();
		
		// Every glyph metric is scaled by size*0.1. The caret starts at the top-left of _Bounds,
		// which is not scaled by the transform.
		real_size= size*.1f;
	
		karetka= new Vector3(_Bounds.min.x, _Bounds.max.y, 0);
		
		CharacterInfo gg;
		gg= new CharacterInfo();
		
		
		_Font.GetCharacterInfo(' ', out gg);
		// The font's space width serves both as the normal gap and as the trailing width counted
		// after each word.
		float spacing= gg.width * real_size;
		
		total_height=0;
		for (int i=0; i!=em.Length; i++) {
			string[] words= em[i].Split( split_data, StringSplitOptions.None );
	
			List<sTextLine> alines= new List<sTextLine>();
			
			alines.Add( new sTextLine() );
			
			for (int w=0; w!=words.Length; w++) {
				float test_width= 0;
				string t= words[w];
				for (int s=0; s<t.Length; s++) {
					_Font.GetCharacterInfo(t[s], out gg);
					test_width+= gg.width*real_size;
				}
				test_width+= spacing;
				// A word wraps once its width plus a trailing space would reach the box width; a
				// word wider than the box still lands alone on a line, the first one included.
				if (alines[alines.Count-1].line_words.Count > 0 && alines[alines.Count-1].width + test_width >= _Bounds.size.x) {
					alines.Add( new sTextLine() );
				}
				alines[alines.Count-1].line_words.Add(w);
				alines[alines.Count-1].width+= test_width;
			}
			
			for (int l=0; l!=alines.Count; l++) {
				List<int> aa= alines[l].line_words;
				// Spreads the leftover box width over the gaps. Each word's width already includes
				// a trailing space, so one spacing is taken off the line width. With box width 10,
				// words 3 and 4 wide and spacing 1, the line width is 9 and (10-8)/1=2, so the gap
				// becomes 3 and the line spans 3+3+4=10. The last line of each paragraph keeps
				// plain spacing.
				float space_width= (_Bounds.size.x - (alines[l].width - spacing)) / (aa.Count-1);
				if (l==alines.Count-1){
					space_width=0;
				}
				
				
				
				foreach (int ss in aa) {
					string tt= words[ss];
					for (int s=0; s<tt.Length; s++) {
						InsertChar(tt[s]);
					}
					InsertSpace(space_width+spacing);
				}
				// After each line the caret returns to the left edge and drops by real_size*45.
				karetka.x= _Bounds.min.x;
				karetka.y-= real_size*45.0f;
			}
		}
	
		CreateTextMesh();
		UpdateBlend();
	}
	
	public void UpdateTextAsian()
	{
		string[] em= _Text.Split(split_data2, StringSplitOptions.None);
		
		Bounds _Bounds2= new Bounds(_Bounds.center, Vector3.Scale( transform.lossyScale, _Bounds.size) );
		
		vertices.Clear();
		normals.Clear();
		colors.Clear();
		uvs.Clear();
		indicies.Clear();
		
		real_size= size*.1f;
	
		karetka= new Vector3(_Bounds.min.x, _Bounds.max.y, 0);
		
		CharacterInfo gg;
		gg= new CharacterInfo();
		
		
		_Font.GetCharacterInfo(' ', out gg);
		float spacing= gg.width * real_size;
		
		total_height=0;
		float line_width= 0;
		for (int i=0; i!=em.Length; i++) {
			string t= em[i];
			line_width= 0;
			for (int s=0; s<t.Length; s++) {
				_Font.GetCharacterInfo(t[s], out gg);
				// Wraps before a glyph that would bring the line width up to the box width or
				// beyond. A glyph that wide on its own still moves the caret down first, even at
				// the start of a line.
				if (line_width+ gg.width*real_size >= _Bounds.size.x)
				{
					karetka.x= _Bounds.min.x;
					karetka.y-= real_size*45.0f;
					line_width=0;
				}
				InsertChar(t[s]);
				line_width+=gg.width*real_size;
			}
			karetka.x= _Bounds.min.x;
			karetka.y-= real_size*45.0f;
			
		}
	
		CreateTextMesh();
		UpdateBlend();
	}
	
	
	private void InsertSpace(float width)
	{
		karetka.x+= width;
	}
	
	private void InsertChar(char _char)
	{
		Vector3 p1= Vector3.zero;
		Vector3 p2= Vector3.zero;
		Vector3 p3= Vector3.zero;
		Vector3 p4= Vector3.zero;
		
		Vector2 u;
		Vector3 v= -Vector3.forward;
		
		int index= vertices.Count;
		
		CharacterInfo c;
		c= new CharacterInfo();

		_Font.GetCharacterInfo(_char, out c);
		
		// The glyph's rectangle from the font is scaled by real_size and placed at the caret. Its
		// corners go bottom-left, bottom-right, top-right, top-left.
		p1= new Vector3(c.vert.xMin, c.vert.yMin, 0);
		p2= new Vector3(c.vert.xMax, c.vert.yMin, 0);
		p3= new Vector3(c.vert.xMax, c.vert.yMax, 0);
		p4= new Vector3(c.vert.xMin, c.vert.yMax, 0);
		
		p1= karetka+p1*real_size;
		p2= karetka+p2*real_size;
		p3= karetka+p3*real_size;
		p4= karetka+p4*real_size;
		
		
		vertices.Add(p1);
		vertices.Add(p2);
		vertices.Add(p3);
		vertices.Add(p4);
		
		colors.Add(Color.white);
		colors.Add(Color.white);
		colors.Add(Color.white);
		colors.Add(Color.white);
		
		normals.Add(v);
		normals.Add(v);
		normals.Add(v);
		normals.Add(v);
		
		// For flipped glyphs the UV corners are taken in a different order, while the vertex order
		// stays the same.
		if (c.flipped)
		{
			u= new Vector2(c.uv.xMax, c.uv.yMin);
			uvs.Add(u);
			u= new Vector2(c.uv.xMax, c.uv.yMax);
			uvs.Add(u);
			u= new Vector2(c.uv.xMin, c.uv.yMax);
			uvs.Add(u);
			u= new Vector2(c.uv.xMin, c.uv.yMin);
			uvs.Add(u);
		}
		else
		{
			u= new Vector2(c.uv.xMin, c.uv.yMax);
			uvs.Add(u);
			u= new Vector2(c.uv.xMax, c.uv.yMax);
			uvs.Add(u);
			u= new Vector2(c.uv.xMax, c.uv.yMin);
			uvs.Add(u);
			u= new Vector2(c.uv.xMin, c.uv.yMin);
			uvs.Add(u);
		}
		
		// Two triangles, (0,1,2) and (0,2,3), counted from this quad's first vertex; the caret
		// then advances by the glyph's width.
		indicies.Add(index);
		indicies.Add(index+1);
		indicies.Add(index+2);
	
		indicies.Add(index);
		indicies.Add(index+2);
		indicies.Add(index+3);
	
		karetka+= Vector3.right*c.width*real_size;
		
	}
	
	
	private void CreateTextMesh()
	{
		// A MeshFilter must be on this object, since the mesh is assigned to the component fetched
		// here on every rebuild.
		meshFilter = (MeshFilter)GetComponent(typeof(MeshFilter));
		
		// One Mesh is made at the first rebuild and cleared for each later one.
		if (mesh == null) mesh= new Mesh();
		mesh.Clear();
		
		mesh.vertices= vertices.ToArray();
		
		mesh.normals= normals.ToArray();
		
		mesh.colors= colors.ToArray();
		mesh.uv = uvs.ToArray();
		
		mesh.triangles= indicies.ToArray();
		
		mesh.RecalculateBounds();
		
		meshFilter.mesh = mesh;
		
		// height reports the built text's vertical extent, taken from the mesh bounds.
		total_height= mesh.bounds.size.y;
		blend_current_y= -124;
	}
	
	
	
	
	private void OnDrawGizmos()
	{
		// Draws the box scaled by lossyScale around the transform position plus the unscaled
		// centre, with a small sphere at its top-left corner.
		Bounds _Bounds2= new Bounds(_Bounds.center, Vector3.Scale( transform.lossyScale, _Bounds.size) );
		Gizmos.DrawWireCube(transform.position+_Bounds.center, _Bounds2.size);
		
		Gizmos.DrawWireSphere(transform.position+_Bounds.center+new Vector3( _Bounds2.min.x, _Bounds2.max.y, 0),0.1f);
	}
	
	
	
	/// <summary>
	/// One wrapped line: width sums each word's width plus its trailing space, and line_words holds
	/// indices into the current paragraph's words array.
	/// </summary>
	public class sTextLine
	{
		public float width= 0;
		public List<int> line_words= new List<int>();
	}
	
}
