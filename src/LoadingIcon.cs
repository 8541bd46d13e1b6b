/*
 * Spins this transform about z by angularSpeed degrees per second from startRotation, and
 * multiplies its starting local scale by scaleAnim sampled at a timer advancing at scaleAnimSpeed
 * per second; with scaleAnimSpeed at 0 or below, the factor is the timer clamped to 0..1 instead.
 */
using UnityEngine;

public class LoadingIcon : MonoBehaviour
{
	public float angularSpeed = 1f;
	
	public float startRotation;
	
	public AnimationCurve scaleAnim;
	
	float angle;
	public float scaleAnimSpeed;
	float animTimer;
	
	Vector3 startScale;
	
	public float scaleDownSpeed;
	
	Transform m_Transform;
	
	void Awake()
	{
		angle = startRotation;
		m_Transform = transform;
		startScale = m_Transform.localScale;
	}
	
	void OnDestroy()
	{
		
	}
	
	void Update ()
	{
		float scale = 1.0f;
		if(scaleAnimSpeed>0.0f)
			scale=scaleAnim.Evaluate(animTimer);
		else
			scale=Mathf.Clamp01(animTimer);
				
		m_Transform.localScale = startScale*scale;
		animTimer+=scaleAnimSpeed*Time.deltaTime;
		
		angle += angularSpeed*Time.deltaTime;
		m_Transform.rotation = Quaternion.Euler(0f, 0f, angle);

	}
}
