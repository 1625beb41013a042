// Stand-in for Unity's 2D joints (HingeJoint2D, SpringJoint2D, DistanceJoint2D, SliderJoint2D) and their
// limit structs: plain holders of the settings the game writes; no joint solver runs.
namespace UnityEngine
{
	public struct JointAngleLimits2D
	{
		public float min { get; set; }
		public float max { get; set; }
	}

	public struct JointTranslationLimits2D
	{
		public float min { get; set; }
		public float max { get; set; }
	}

	public class Joint2D : Behaviour
	{
		public Rigidbody2D connectedBody { get; set; }
	}

	public class AnchoredJoint2D : Joint2D
	{
		public Vector2 anchor { get; set; }
		public Vector2 connectedAnchor { get; set; }
	}

	public class HingeJoint2D : AnchoredJoint2D
	{
		public bool useLimits { get; set; }
		public JointAngleLimits2D limits { get; set; }
	}

	public class SpringJoint2D : AnchoredJoint2D
	{
		public float distance { get; set; } = 1f;
		public float dampingRatio { get; set; }
		public float frequency { get; set; } = 1f;
	}

	public class DistanceJoint2D : AnchoredJoint2D
	{
		public float distance { get; set; } = 1f;
	}

	public class SliderJoint2D : AnchoredJoint2D
	{
		public float angle { get; set; }
		public bool useLimits { get; set; }
		public JointTranslationLimits2D limits { get; set; }
	}
}
