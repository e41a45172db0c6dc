/*
 * Each frame copies a robot model onto its object: position and uniform scale. Once the beer is no
 * longer visible, it also hides the BeerBottle child and emits particles. Nothing happens until
 * SetRobot supplies a model.
 */
using System;

using UnityEngine;

using VELRALIX.TrailerParkKingEp2.Controller.Services;
using VELRALIX.TrailerParkKingEp2.Controller.States;
using VELRALIX.TrailerParkKingEp2.Enumerations;
using VELRALIX.TrailerParkKingEp2.Model.Domain;
using VELRALIX.TrailerParkKingEp2.Model.Services;


namespace VELRALIX.TrailerParkKingEp2.Controller.Behaviors
{
	public class RobotAI : MonoBehaviour
	{
		private CRobot		m_pCRobot;
		private Transform	m_pRobotView;				// Game Object AI
		private Vector3		m_vecPosition;
		private Vector3		m_vecScale;
		
		// 
		//	Initialize Script
		//
		void Start()
		{
			m_pRobotView	= GetComponent<Transform>();
			m_vecPosition	= Vector2.zero;
			m_vecScale		= Vector2.one;
		}



		public void SetRobot(CRobot pCRobot)
		{
			m_pCRobot = pCRobot;
		}



		//
		//	Update Sprite Script
		//
		void Update()
		{
			if ((m_pCRobot != null) && (m_pRobotView != null))
			{
				// Model x is shifted left by 640 and y is flipped around 360, keeping the current
				// z. Example: Position (700, 100) becomes local (60, 260).
				m_vecPosition.x	= m_pCRobot.Position.x - (640);
				m_vecPosition.y	= 360.0f - m_pCRobot.Position.y;
				m_vecPosition.z	= this.transform.localPosition.z;

				m_pRobotView.transform.localPosition = m_vecPosition;

				m_vecScale.x = m_pCRobot.Scale;
				m_vecScale.y = m_pCRobot.Scale;
				m_vecScale.z = 1.0f;

				m_pRobotView.transform.localScale = m_vecScale;

				// Check to see if the Beer is out of the drum
				if (!m_pCRobot.GetBeer().Visible)
				{
					tk2dSprite pSprite;

					foreach (object pTObject in this.GetComponentsInChildren(typeof(tk2dSprite)))
					{
						pSprite = (tk2dSprite) pTObject;

						if (pSprite.name == "BeerBottle")
						{
							// Checking the renderer first means the bottle hides and the particles
							// burst once, not every frame the beer stays invisible.
							if (pSprite.renderer.enabled)
							{
								pSprite.renderer.enabled = false;
								((ParticleEmitter) m_pRobotView.GetComponentInChildren(typeof(ParticleEmitter))).Emit();
							}
						}
					}
				}
			}
		}
	}
}
