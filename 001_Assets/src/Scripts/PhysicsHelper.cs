/*
 * Replaces a body's velocity with a bounce force away from a surface, using one of three formulas
 * chosen by BounceType. Each one zeroes the velocity before AddForce, so incoming motion is
 * discarded.
 */
using UnityEngine;
 
 public static class PhysicsHelper {
     
     public enum BounceType {
         Simple,
         SimpleMass,
         AdvancedMass
     }
     
     public static void BounceRigidbody
     (
         BounceType bounceType,
         Rigidbody2D rb2d,
         Vector2 baseVelocity,
         float bounceAmount,
         float impactInfluenceScale,
         Vector2 normal
    ) {
                 
         switch (bounceType) {
             
             case BounceType.Simple:
                 Simple(rb2d, baseVelocity, bounceAmount, impactInfluenceScale, normal);
                 break;
             case BounceType.SimpleMass:
                 SimpleMass(rb2d, baseVelocity, bounceAmount, impactInfluenceScale, normal);
                 break;
             case BounceType.AdvancedMass:
                 AdvancedMass(rb2d, baseVelocity, bounceAmount, impactInfluenceScale, normal);
                 break;
             default:
                 break;
         }
    }
     
     #region Bounce Types
 
    private static void Simple(Rigidbody2D rb2d, Vector2 baseVelocity, float bounceAmount, float impactInfluenceScale, Vector2 normal) {
        rb2d.velocity = Vector2.zero;
        rb2d.AddForce(normal * bounceAmount);
    }
    
    private static void SimpleMass(Rigidbody2D rb2d, Vector2 baseVelocity, float bounceAmount, float impactInfluenceScale, Vector2 normal) {
        float massFactor = rb2d.mass;
        // Mass is capped at 2 and shifted, so mass 1 gives factor 1, mass 2 gives 4, and mass 0.5
        // gives -0.5.
        massFactor = Mathf.Min(massFactor, 2f) - 1f;
        massFactor = 1f + massFactor * 3f;
        
        // The blend parameter is impact speed over 10, so a speed of 10 gives parameter 1.
        float jumpFactor = Mathfx.Lerp(0, bounceAmount * massFactor, baseVelocity.magnitude / 10f, Mathfx.LerpType.EaseInQuad);
        float jumpForce = bounceAmount + jumpFactor;
        Vector2 finalJump = normal * jumpForce;
        // Horizontal push is halved, and vertical force is kept no lower than -200.
        finalJump = new Vector2(finalJump.x * 0.5f, Mathf.Max(-200f, finalJump.y));
        rb2d.velocity = Vector2.zero;
        rb2d.AddForce(finalJump);
    }

    private static void AdvancedMass(Rigidbody2D rb2d, Vector2 baseVelocity, float bounceAmount, float impactInfluenceScale, Vector2 normal) {
		Vector2 inNormal = baseVelocity.normalized;
		// For a zero baseVelocity the reflection is zero, so the Lerp below yields the plain
		// surface normal.
		Vector2 outNormal = Vector3.Reflect(inNormal, normal).normalized;
		float appliedMagnitude = baseVelocity.magnitude;
		
		float appliedAddedMagnitude = appliedMagnitude * impactInfluenceScale;
		// Speed 20 with influence 100 gives 2000/4000 = 0.5, halfway from the normal to the
		// reflected direction; Vector2.Lerp clamps larger values to 1.
		float normalStrength = appliedAddedMagnitude / 4000.0f;
		
		Vector2 finalNormal = Vector2.Lerp(normal, outNormal, normalStrength).normalized;
		
		// This equals the mass itself.
		float massFactor = 1.0f + (rb2d.mass - 1.0f) * 1.0f;
		
		float jumpFactor = Mathfx.Lerp(0, impactInfluenceScale * massFactor, appliedMagnitude / 7.0f, Mathfx.LerpType.EaseInQuad);
        float jumpForce = bounceAmount + jumpFactor;
		
        rb2d.velocity = Vector2.zero;
        rb2d.AddForce(finalNormal * jumpForce);
    }
 
     #endregion
}
