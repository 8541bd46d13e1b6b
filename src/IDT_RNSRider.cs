/*
 * Moves this object along an IDT_RNS spline. While playing, Update advances a relative position by
 * _Speed per second. It maps that position through _PositionCurve to the spline's 0–1 fraction and
 * sets the world position from it. Play, Pause and Stop switch the state.
 */
using UnityEngine;

public class IDT_RNSRider : MonoBehaviour {

	public float _Speed = 1f;

	public IDT_RNS _Spline;
	public AnimationCurve _PositionCurve;
	public bool _PlayOnStart;
	public bool _LookAlongPath;

	
	//Private
	private float m_fCurrentRelativePosition;
	
	private IDT_Enums.ERNSRiderState m_EState = IDT_Enums.ERNSRiderState.STOPPED;
	
	//Component cache
	private Transform m_CoTransform;
	private Vector3 m_vLastPosition;
	
	void Start () {
		m_CoTransform = transform;
		m_vLastPosition = m_CoTransform.position;
		
		if(_PlayOnStart)
			m_EState = IDT_Enums.ERNSRiderState.PLAYING;
		
		if(!_Spline)
			Debug.LogError("Nie przypisano ścieżki RNS do obiektu " + gameObject.name);
	}
	
	void Update (){
		
		if(m_EState == IDT_Enums.ERNSRiderState.PLAYING){
			m_fCurrentRelativePosition += _Speed * Time.deltaTime;
			// The value is wrapped with % only once it leaves ±2, so 2.3 becomes about 0.3.
			if(m_fCurrentRelativePosition > 2.0f || m_fCurrentRelativePosition < -2.0f)
				m_fCurrentRelativePosition %= 2.0f;
			
			m_CoTransform.position = _Spline.GetPosition(_PositionCurve.Evaluate(m_fCurrentRelativePosition));
		}
		
		if(_LookAlongPath){
			// Aims at the point mirrored from last frame's position, which is along this frame's
			// motion.
			m_CoTransform.LookAt(2*m_CoTransform.position - m_vLastPosition);
			m_vLastPosition = m_CoTransform.position;
		}
	}

	public void Play(){
		enabled = true;
		// Only a stopped rider restarts from 0; resuming from a pause keeps the current position.
		if(m_EState == IDT_Enums.ERNSRiderState.STOPPED){
			m_fCurrentRelativePosition = 0;
			m_EState = IDT_Enums.ERNSRiderState.PLAYING;
		}
		else if(m_EState == IDT_Enums.ERNSRiderState.PAUSED)
			m_EState = IDT_Enums.ERNSRiderState.PLAYING;
	}

	public void Stop(){
		m_EState = IDT_Enums.ERNSRiderState.STOPPED;
		// Stop also disables the component; Play enables it again.
		enabled = false;
	}

	public void Pause(){
		m_EState = IDT_Enums.ERNSRiderState.PAUSED;
	}
}
