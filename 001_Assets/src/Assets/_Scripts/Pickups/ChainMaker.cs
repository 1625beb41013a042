/*
 * Spreads itself through collisions. When this body hits an object without a ChainMaker, it adds a
 * copy with the same settings to that object. It also joins the object back to this body at the
 * contact point with whichever joints are enabled. Each new link then repeats this on its own
 * collisions, so a chain grows.
 */
using UnityEngine;

public class ChainMaker : MonoBehaviour {
	// Hinge
	public bool addHinge = false;
	public bool useHingeLimits = false;
	public float angleLimit = 0.1f;
	
	// Spring
	public bool addSpring = false;
	public float springDampingRatio = 0;
	public float springDistance = 0.1f;
	public float springFrequency = 2.5f;
	
	// Distance Joint
	public bool addDistance = false;
	
	public bool addSlider = false;
	public float maxSlide = 0.2f;
	
	void OnCollisionEnter2D(Collision2D collision) {
		Transform collisionTransform = collision.collider.transform;
		// Skipping objects that already carry a ChainMaker keeps two links from being joined twice
		// and stops the growth from bouncing back.
		if (collisionTransform.GetComponent<ChainMaker>() == null) {
			ChainMaker newChainMaker = collisionTransform.gameObject.AddComponent<ChainMaker>();
			newChainMaker.addHinge = addHinge;
			newChainMaker.useHingeLimits = useHingeLimits;
			newChainMaker.angleLimit = angleLimit;
			newChainMaker.addSpring = addSpring;
			newChainMaker.springDampingRatio = springDampingRatio;
			newChainMaker.springDistance = springDistance;
			newChainMaker.springFrequency = springFrequency;
			newChainMaker.addDistance = addDistance;
			newChainMaker.addSlider = addSlider;
			newChainMaker.maxSlide = maxSlide;
			
			if (addHinge) {
				HingeJoint2D hinge = collisionTransform.gameObject.AddComponent<HingeJoint2D>();
				hinge.connectedBody = rigidbody2D;
				// The one contact point is expressed in each body's local space, so both anchors
				// start at the same world position.
				hinge.connectedAnchor = transform.InverseTransformPoint(collision.contacts[0].point);
				hinge.anchor = collisionTransform.InverseTransformPoint(collision.contacts[0].point);
				hinge.useLimits = useHingeLimits;
				
				JointAngleLimits2D limits = new JointAngleLimits2D();
				// The limits are centred on the other object's current z rotation. At 30 degrees
				// with angleLimit 0.1, the range is 29.9 to 30.1.
				limits.min = collisionTransform.rotation.eulerAngles.z - angleLimit;
				limits.max = collisionTransform.rotation.eulerAngles.z + angleLimit;
				hinge.limits = limits;
			}
			
			if (addSpring) {
				SpringJoint2D spring = collisionTransform.gameObject.AddComponent<SpringJoint2D>();
				spring.connectedBody = rigidbody2D;
				spring.connectedAnchor = transform.InverseTransformPoint(collision.contacts[0].point);
				spring.anchor = collisionTransform.InverseTransformPoint(collision.contacts[0].point);
				
				spring.distance = springDistance;
				spring.dampingRatio = springDampingRatio;
				spring.frequency = springFrequency;
			}
			
			if (addDistance) {
				DistanceJoint2D distance = collisionTransform.gameObject.AddComponent<DistanceJoint2D>();
				distance.connectedBody = rigidbody2D;
				distance.connectedAnchor = transform.InverseTransformPoint(collision.contacts[0].point);
				distance.anchor = collisionTransform.InverseTransformPoint(collision.contacts[0].point);
				
				// The distance joint reuses springDistance as its length.
				distance.distance = springDistance;
			}
			
			if (addSlider) {
				SliderJoint2D slider = collisionTransform.gameObject.AddComponent<SliderJoint2D>();
				slider.connectedBody = rigidbody2D;
				slider.connectedAnchor = transform.InverseTransformPoint(collision.contacts[0].point);
				slider.anchor = collisionTransform.InverseTransformPoint(collision.contacts[0].point);
				
				Vector3 direction = collisionTransform.position - transform.position; 
				// This is the angle of the line from this body to the other. The slider subtracts
				// 90 from it, so an object straight above (90 degrees) gives an angle of 0.
				float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
				
				slider.angle = angle - 90;
				slider.useLimits = true;
				
				JointTranslationLimits2D limits = new JointTranslationLimits2D();
				// The other body can slide from its start position up to maxSlide along that axis.
				limits.min = 0;
				limits.max = maxSlide;
				slider.limits = limits;
			}
		}
	}

}
