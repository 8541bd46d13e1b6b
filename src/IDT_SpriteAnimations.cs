using UnityEngine;

/// <summary>
/// Plays frame sequences from a grid sprite sheet by moving the texture offset.
/// </summary>
public class IDT_SpriteAnimations : MonoBehaviour {

	public int _FramesX = 1;
	public int _FramesY = 1;
	public bool _Autoplay = true;
	public FrameClipData[] _Clips;
	
	public EAnimEndAction _EndAnimAction = EAnimEndAction.LOOP;
	
	private int _CurrentFrame;
	private int _CurrentFrameIndex;
	private int _ClipIndex;
	private int _ClipLoop;
	private float _NextFrameAt = 1;
	private float _ScaleX = 1;
	private float _ScaleY = 1;

	
	// Use this for initialization
	void Start () {
		// Only clip 0 is checked for frames; other clips are assumed to have some.
		if(_Clips.Length == 0 || _Clips[_ClipIndex]._Frames.Length == 0){
			Debug.LogWarning("Uzupelnij klatki animacji!");
			return;
		}
		
		//Scale
		_ScaleX = 1 / (float)_FramesX;
		_ScaleY = 1 / (float)_FramesY;
		
		//Apply scale
		renderer.material.mainTextureScale = new Vector2(_ScaleX, _ScaleY);
		
		//Set next frame time
		_NextFrameAt = Time.time + _Clips[_ClipIndex]._FrameTime;
		
		//Set current frame
		_CurrentFrame = _Clips[_ClipIndex]._Frames[0];
		
		//Randomness
		for(int i = 0; i < _Clips.Length; i++){
			// Random.Range with ints excludes the maximum, so _MaxLoops itself is never chosen
			// unless min equals max.
			_Clips[i]._Loops = Random.Range(_Clips[i]._MinLoops , _Clips[i]._MaxLoops);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		if(!_Autoplay)
			return;
		
		if(_Clips.Length == 0 || _Clips[_ClipIndex]._Frames.Length == 0)
			return;
		
		if(Time.time > _NextFrameAt){
			//Player still on loop
			if(_ClipLoop < _Clips[_ClipIndex]._Loops){
				_CurrentFrameIndex++;
				
				// A loop is counted on reaching the last frame, before the index wraps.
				if(_CurrentFrameIndex >= _Clips[_ClipIndex]._Frames.Length-1)
					_ClipLoop++;
				
				//Modulation
				_CurrentFrameIndex %= _Clips[_ClipIndex]._Frames.Length;
			}
			//Player has finished his loops for this clip
			else{ //Update clip data
				_ClipLoop = 0;
				_Clips[_ClipIndex]._Loops = Random.Range(_Clips[_ClipIndex]._MinLoops, _Clips[_ClipIndex]._MaxLoops);
				_ClipIndex++; //Update clip index
				_CurrentFrameIndex = 0; //Start this clip from first frame
				
				//Clip index upper bound, the animation end event happens here
				if(_ClipIndex >= _Clips.Length){
					switch(_EndAnimAction){
					
					case EAnimEndAction.NOTHING: //Just reset, don't play
						// NOTHING resets and stops autoplay; Reset needs at least one clip.
						Reset();
						break;
						
					case EAnimEndAction.DISABLE: //Stay at last clip and disable enitre script
						// Leaves the index in range so the frame lookup below does not overflow.
						_ClipIndex = _Clips.Length-1; 
						enabled = false;
						break;
					
					case EAnimEndAction.LOOP: //Loop forever, restart from first clip
						_ClipIndex = 0;
						_CurrentFrameIndex = 0;
						_Clips[_ClipIndex]._Loops = Random.Range(_Clips[_ClipIndex]._MinLoops, _Clips[_ClipIndex]._MaxLoops);
						break;
					}
				}
			}
			
			//Current frame based on index
			_CurrentFrame = _Clips[_ClipIndex]._Frames[_CurrentFrameIndex];
			//Set next frame timeframe
			_NextFrameAt = Time.time + _Clips[_ClipIndex]._FrameTime;
			
			//Apply to mesh
			MoveTexture();
		}
	}
	
	void MoveTexture(){
		//Offset
		float offsetX = (_CurrentFrame%_FramesX) * _ScaleX;
		// Frames are numbered row by row, and integer division picks the row; e.g. frame 5 with 4
		// columns is column 1, row 1.
		float offsetY = (_CurrentFrame/_FramesX) * _ScaleY;
		
		//Apply
		renderer.material.mainTextureOffset = new Vector2(offsetX, offsetY);
	}
	
	public void Play(){
		_Autoplay = true;
	}
	
	public void Reset(bool play = false){
		_Autoplay = play;
		
		_CurrentFrameIndex = 0;
		_ClipIndex = 0;
		_ClipLoop = 0;
		
		_NextFrameAt = Time.time + _Clips[_ClipIndex]._FrameTime;
		_CurrentFrame = _Clips[_ClipIndex]._Frames[0];
	}
	
	[System.Serializable]
	public class FrameClipData{
		public int[] _Frames;
		public int _MinLoops = 1; 
		public int _MaxLoops = 1;
		public float _FrameTime = 0.1f;
		[HideInInspector]
		public int _Loops = 1;
	}
	
	public enum EAnimEndAction{
		NOTHING, DISABLE, LOOP
	}
}
