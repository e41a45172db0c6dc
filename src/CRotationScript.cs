using UnityEngine;
using VELRALIX.TrailerParkKingEp2.Controller.Services;


/*
 * Stores information about each splash screen
 * allows control over the alpha, angle and frame rate
 */
public class CRotationScript : MonoBehaviour
{
	public bool m_bRotation= false; //should the logo rotate on spinning
	public int m_iTransitionOnDelay= 5000;//number of millisecond delay until reguler rate
	public int m_iTransitionOffDelay= 3000;//number of millisecond delay until reguler rate
	public int m_iDrawLogoDelay= 2000;//number of millisecond delay until reguler rate
	TransitionTypeEnum m_pTransitionType= TransitionTypeEnum.TransitionOn;//what transitionmode is if, fadeon, fade off or nothing
	float m_fDrawTime= 0.0f;//current time
	float m_fAlpha= 0.0f;//current alpha
	tk2dSprite m_ptk2dSprite= null;//store the splash screen aniamted thingies
	float m_fAngle= 0.0f;//current angle of the screen
	/// <summary>
	/// Scale starts at zero so the logo grows in from nothing as alpha rises during the transition
	/// on.
	/// </summary>
	private Vector3 m_vecScale= new Vector3( 0, 0, 1 );

	void Awake()
	{

	}
	void Start ()
	{
		Debug.Log("Starting - CRotationScript.Start() - " + this.name) ;
        CGameManager.GetRegistryManager().Add(this.gameObject);

		m_ptk2dSprite= GetComponent< tk2dSprite >() ;
		m_ptk2dSprite.scale = m_vecScale;
		Debug.Log("Ending - CRotationScript.Start() - " + this.name) ;
	}
    void OnDestroy()
    {
        Debug.Log("Starting - CRotationScript.OnDestroy() - " + this.name) ;
        CGameManager.GetRegistryManager().Remove(this.gameObject);
        Debug.Log("Ending - CRotationScript.OnDestroy() - " + this.name) ;
    }
	void Update ()
	{
		switch ( m_pTransitionType )
		{
			case TransitionTypeEnum.TransitionOn:
			{
				// Alpha step per frame in milliseconds over the delay: with a 0.02 s fixed step
				// and 5000 ms, each frame adds 0.004, so about 250 frames to full. It uses the
				// fixed step even though this runs in Update.
				float fTempAlpha= ( Time.fixedDeltaTime * 1000.0f ) / m_iTransitionOnDelay ;
				m_fAlpha+= fTempAlpha ;
				// Clamping keeps alpha in 0..1 so both the scale and the spin angle stay within
				// one full turn.
				m_fAlpha= Mathf.Clamp( m_fAlpha, 0.0f, 1.0f ) ;
				m_vecScale.x = m_fAlpha;
				m_vecScale.y = m_fAlpha;
				if ( m_fAlpha >= 1.0f )
				{
					//reset the timer, we're going to use this to see how long the logo is drawn
					m_fDrawTime= 0.0f ;
					//lets go to the draw logo phase of the animation
					m_pTransitionType= TransitionTypeEnum.DrawLogo ;
				}
				break ;
			}
			case TransitionTypeEnum.TransitionOff:
			{
				float fTempAlpha= ( Time.fixedDeltaTime * 1000.0f ) / m_iTransitionOffDelay ;
				m_fAlpha-= fTempAlpha ;
				m_fAlpha= Mathf.Clamp( m_fAlpha, 0.0f, 1.0f ) ;
				m_vecScale.x = m_fAlpha;
				m_vecScale.y = m_fAlpha;
				if ( m_fAlpha <= 0.0f )
				{
					//fully faded out, reset and hide the logo
					m_pTransitionType= TransitionTypeEnum.TransitionOn ;
					// Hiding the object stops all further updates. The state is already back to
					// TransitionOn, so re-enabling it replays the whole sequence.
					m_ptk2dSprite.gameObject.SetActive( false ) ;
				}
				break ;
			}
			case TransitionTypeEnum.DrawLogo:
			{
				//log out the time
				m_fDrawTime+= Time.fixedDeltaTime * 1000.0f ;
				if ( m_fDrawTime >= m_iDrawLogoDelay )
				{
					//lets go to the transition off phase of the animation
					m_pTransitionType= TransitionTypeEnum.TransitionOff ;
				}
				break ;
			}
		}
		if ( m_bRotation )
		{
			// The angle follows alpha, so the logo turns a full 360 degrees clockwise while fading
			// in and unwinds while fading out. It holds still while drawn.
			m_fAngle = -1.0f * m_fAlpha * 360.0f ;
			m_ptk2dSprite.transform.eulerAngles = new Vector3( 0.0f, 0.0f, m_fAngle );
		}
		// The sprite scale is written every frame, so the tk2dSprite scale must not be set
		// elsewhere while this runs.
		m_ptk2dSprite.scale = m_vecScale;
	}
}
