/// <summary>
/// Groups the nested enums the other components use as inspector options, such as quad anchor and
/// facing axis, spline texture mapping, rider play state and shift channel.
/// </summary>
public class IDT_Enums {
	
	public enum EMeshAnchor{
		CENTER,
		TOP_LEFT,
		TOP_MIDDLE,
		TOP_RIGHT,
		MIDDLE_LEFT,
		MIDDLE_RIGHT,
		BOTTOM_LEFT,
		BOTTOM_MIDDLE,
		BOTTOM_RIGHT
	}
	
	public enum ENoteType{
		NONE,INFO,WARNING,ERROR
	}
	
	public enum ERNSMapping{
		CONTINUOUS,
		SECTIONS
	}

	public enum ERNSRiderState{
		PLAYING,
		PAUSED,
		STOPPED
	}

	public enum EShiftChannels{
		TEXTURE,
		UV
	}

	public enum EWorldAxes{
		X_PLUS,
		X_MINUS,
		Y_PLUS,
		Y_MINUS,
		Z_PLUS,
		Z_MINUS
	}

	public enum EWorldPlanes{
		XY,
		XZ,
		YZ
	}

}
