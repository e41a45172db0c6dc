using UnityEngine;

/// <summary>
/// Handles sleeping of tile map collectible coins when not visible
/// </summary>
public class tk2dTileMapDemoCoin : 
	MonoBehaviour
{
	/// <summary>
	/// animator on the collectible
	/// </summary>
	public tk2dSpriteAnimator animator;
	
	/// <summary>
	/// Error checks
	/// Sets animator not active by default
	/// </summary>
	private void Awake()
	{
		// error checks
		if (animator == null)
		{
			Debug.LogError( "Coin - Assign animator in the inspector before proceeding.") ;
			// Disables this component when no animator is assigned.
			enabled=false ;
			return;
		}
		
		// Starts off, so the coin only animates once OnBecameVisible runs.
		animator.enabled = false ;
	}
	
	/// <summary>
	/// Sets animator not active if the collectible is out of screen
	/// </summary>
    private void OnBecameInvisible()
	{
        // Unity sends this when no camera renders the coin any more.
        if (animator.enabled)
		{
            animator.enabled = false ;
		}
	}
	
	/// <summary>
	/// Sets animator active if the collectible on screen
	/// </summary>
    private void OnBecameVisible()
	{
        if (!animator.enabled)
		{
            animator.enabled = true ;
		}
	}
}
