/*
 * Runs the shooting-range mini game: robots carrying beer bottles cross the range in one of three
 * rows, and touches fire bullets whose bottle hits add to the score. Initialize starts a 60-second
 * round, recentres the camera and zeroes the score; Deactivate undoes the camera move. Update
 * reads touches while time remains. FixedUpdate counts down, spawns robots every two seconds,
 * updates and culls the level's RobotList and BulletList, and checks hits. Five seconds after time
 * runs out it leaves the state. RobotAI and BulletAI draw the same model objects.
 */
using UnityEngine;
using VELRALIX.TrailerParkKingEp2.Controller.Services;
using VELRALIX.TrailerParkKingEp2.Model.Domain;
using VELRALIX.TrailerParkKingEp2.Model.Services;
using VELRALIX.TrailerParkKingEp2.Controller.States;
using VELRALIX.TrailerParkKingEp2.Enumerations;
using System;

namespace VELRALIX.TrailerParkKingEp2.Controller.Behaviors
{
    public class ShootingRangeScreenAI : MonoBehaviour 
    {
        // Set in Unity Editor
        public GameObject m_pRobotPrefab;
        public tk2dSprite m_pBulletPrefab;
        public tk2dSprite m_BeerPrefab;

        // Local Objects
        private GameObject          m_pShootingRangeScreen = null;

        private tk2dTextMesh        m_pScore = null;
        private tk2dTextMesh        m_pTimeRemaining = null;
        private tk2dTextMesh        m_pGameOver = null;

        /// <summary>
        /// Touch point in model coordinates; HandleInput sets it and HandleMouseDown uses it as the
        /// bullet's start.
        /// </summary>
        private Vector3             m_vecMousePosition = Vector3.zero;
        /// <summary>
        /// Camera position saved by Initialize and restored by Deactivate.
        /// </summary>
        private Vector3             m_vecMapSavePosition = Vector3.zero;

        // Data Model Images
        private CImage              m_pCRobotImage = null;
        private CImage              m_pCBeerBottleImage = null;

        // Local Timers
        private TimeSpan            m_tsTimeRemaining;
        /// <summary>
        /// Time since the last spawn attempt; it is reset to zero after each attempt.
        /// </summary>
        private TimeSpan            m_tsWaitForTimerDelay;
        /// <summary>
        /// Grace period that only starts counting down once the round timer has reached zero.
        /// </summary>
        private TimeSpan            m_tsGameOverTimer;

        // Model Objects
        private CLevel m_pCLevel = null;
        private CPlayer m_pCPlayer = null;


        private void Awake()
        {
            // A missing screen throws here at load instead of failing later; when found, it is
            // registered and starts hidden.
            m_pShootingRangeScreen = GameObject.Find("ShootingRangeScreen");

            if (m_pShootingRangeScreen != null)
            {
                CGameManager.GetRegistryManager().Add(m_pShootingRangeScreen);
                m_pShootingRangeScreen.SetActive(false);
            }
            else
            {
                throw new Exception("ERROR: Unable to Find GameObject ShootingRangeScreen");
            }
        }


        private void Start()
        {
            /*
             * Find GameObjects
             */ 
            m_pScore = GameObject.Find("Score").GetComponent(typeof(tk2dTextMesh)) as tk2dTextMesh;
            m_pTimeRemaining = GameObject.Find("TimeRemaining").GetComponent(typeof(tk2dTextMesh)) as tk2dTextMesh;
            m_pGameOver = GameObject.Find("GameOver").GetComponent(typeof(tk2dTextMesh)) as tk2dTextMesh;
        }


        public void Initialize()
        {
            // Each round lasts 60 seconds; once it runs out, Update stops reading input and
            // FixedUpdate stops spawning.
            m_tsTimeRemaining = TimeSpan.FromSeconds(60.0D);

            m_pCLevel = CServiceLocator.GetLevel();

            // Images 91 and 92 provide the circle lists that FixedUpdate moves onto each robot and
            // bottle.
            m_pCRobotImage = m_pCLevel.FindImage(91);
            m_pCBeerBottleImage = m_pCLevel.FindImage(92);

            // Move Camera to 0,0
            m_vecMapSavePosition = tk2dCamera.Instance.camera.transform.position;
            // Keeps the saved z, so only x and y move to the origin.
            tk2dCamera.Instance.camera.transform.position = new Vector3(0, 0, m_vecMapSavePosition.z);


            m_pCPlayer = m_pCLevel.GetPlayer();
            m_pCPlayer.Score = 0.0f;


            m_tsGameOverTimer = TimeSpan.FromSeconds(5.0D);

            // Starting at zero means the first robot appears a little over two seconds into the
            // round.
            m_tsWaitForTimerDelay = TimeSpan.Zero;

            gameObject.SetActive(true);
        }


        /// <summary>
        /// Hide the GameOver text so it is not already showing when the next round starts, and put
        /// the camera back where Initialize found it.
        /// </summary>
        public void Deactivate()
        {
            // Turn off GameOver Visible just in case
            m_pGameOver.renderer.enabled = false;
            tk2dCamera.Instance.camera.transform.position = m_vecMapSavePosition;

            gameObject.SetActive(false);
        }


        private void HandleMouseDown()
        {
            // Fire Bullet!
            tk2dSprite pBulletSprite = null;
            Vector3 vecPosition = Vector3.zero;
            float fDepth = -7.0f;
            CBullet pCBullet = null;

            // The bullet starts at the last touch point, in model coordinates.
            pCBullet = new CBullet(m_vecMousePosition);
            pCBullet.Initialize();

            m_pCLevel.BulletList.Add(pCBullet);


            // Play the Firing Sound
            CGameManager.GetAudioManager().PlaySound("Shotgun.Fire", 1.0f);


            // Build Bullet
            pBulletSprite = Instantiate(m_pBulletPrefab, this.transform.position, Quaternion.identity) as tk2dSprite;
            if (pBulletSprite == null)
            {
                throw new Exception("Error: Spawn Bullet Failed to Find m_ptk2dLogoSprite = null");
            }
            // Move Bullet into Range as Child
            pBulletSprite.transform.parent = GameObject.Find("RangeBackground").transform;

            // Bullet Position on Screen
            vecPosition.x = pCBullet.Position.x - 640;
            // Same origin shift as the robots: model (x, y) becomes local (x - 640, 360 - y), so a
            // touch at model (640, 360) puts the bullet at the centre of RangeBackground; z -7 is
            // more negative than any robot row's depth.
            vecPosition.y = 360 - pCBullet.Position.y;
            vecPosition.z = fDepth;
            pBulletSprite.transform.localPosition = vecPosition;


            BulletAI pBulletAI = pBulletSprite.GetComponent("BulletAI") as BulletAI;
            // Get the Pointer to the Data Model
            pBulletAI.SetBullet(pCBullet);
        }


        public void HandleInput()
        {
            // The z of 1 is the distance from the camera used for the screen-to-world conversion.
            m_vecMousePosition = tk2dCamera.Instance.camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1.0f));

            m_vecMousePosition.z = -20;

            // Convert to UnityEngine
            m_vecMousePosition = CVectorUtility.CorrectScreenOrigin(m_vecMousePosition);

            // Bullets are fired only here, one for each touch that began this frame, so several
            // fingers landing together fire several shots.
            if (Input.touches.Length > 0) // Multi-Touch
            {
                foreach (Touch touch in Input.touches)
                {
                    if (touch.phase == TouchPhase.Began)
                    {
                        // Each bullet goes to its own touch's point.
                        m_vecMousePosition = CVectorUtility.CorrectScreenOrigin(tk2dCamera.Instance.camera.ScreenToWorldPoint(touch.position));
                        HandleMouseDown();
                    }
                }
            }
        }


        private void SpawnRobot()
        {
            GameObject pRobotObj = null;
            float fVelocity, fLane, fDepth, fY;
            Vector3 vecPos = new Vector3();

            // At most 10 robots exist at once; at the cap nothing spawns, and because FixedUpdate
            // resets the delay anyway, the next try comes two seconds later.
            if (m_pCLevel.RobotList.Count < 10)
            {
                fVelocity = CRandonUtility.RandomBetween(1.0f, 5.0f);
                // Speed is 1 to 5. A draw above 5 out of 0 to 10 starts the robot at x 1380 moving
                // left with negated speed; otherwise it starts at x -100 moving right.
                if (CRandonUtility.RandomBetween(0.0f, 10.0f) > 5.0f)
                {
                    fVelocity *= -1;
                    vecPos.x = 1380;
                }
                else
                {
                    vecPos.x = -100;
                }

                fLane = CRandonUtility.RandomBetween(1.0f, 15.0f);
                // fLane spans 1 to 15, so each lane gets about a third: above 10 is the y 300
                // row, 5 to 10 the y 370 row, and otherwise the y 450 row. Lower rows get a more
                // negative z.
                if (fLane > 10.0f)
                {
                    fDepth = -0.75f;
                    vecPos.y = 300;
                }
                else if (fLane > 5.0f)
                {
                    fDepth = -1.75f;
                    vecPos.y = 370;
                }
                else
                {
                    fDepth = -2.75f;
                    vecPos.y = 450;
                }

                // Data Object for the Beverage Alcoholica
                CBeer pCBeer = null;
                // Each robot gets its own CBeer built from the shared bottle image.
                pCBeer = new CBeer(m_pCBeerBottleImage, new Vector2(12.0f, 200.0f));

                // Data Object for the Robot
                CRobot pCRobot = null;
                pCRobot = new CRobot(m_pCRobotImage, vecPos, fVelocity, pCBeer);
                pCRobot.Initialize();

                m_pCLevel.RobotList.Add(pCRobot);


                // Build Robot
                pRobotObj = Instantiate(m_pRobotPrefab, this.transform.position, Quaternion.identity) as GameObject;
                if (pRobotObj == null)
                {
                    throw new Exception("Error: Spawn Roboto Failed to Find m_ptk2dLogoSprite = null");
                }
                // Move Robot into Parent
                pRobotObj.transform.parent = GameObject.Find("RangeBackground").transform;

                // Robot Position on the Screen
                vecPos.x = pCRobot.Position.x - 640;
                vecPos.y = 360 - pCRobot.Position.y;
                vecPos.z = fDepth;
                // Robot rows map to model y 300, 370 and 450, which become local y 60, -10 and
                // -90.
                pRobotObj.transform.localPosition = vecPos;

                // Set Robot Data Model in RobotAI
                RobotAI pRobotAI = null;
                pRobotAI = pRobotObj.GetComponent("RobotAI") as RobotAI;

                // RobotAI draws from the same CRobot that FixedUpdate updates and culls.
                pRobotAI.SetRobot(pCRobot);
            }
        }


        /// <summary>
        /// Inside FixedUpdate, Time.deltaTime gives the fixed step length, so all three timers
        /// advance once per physics step.
        /// </summary>
        private void FixedUpdate()
        {
            // NON-Physics Code here
            m_pScore.text = "Score: " + ((int)(m_pCPlayer.Score)).ToString();

            // Adjust Timer(s)
            m_tsTimeRemaining -= TimeSpan.FromSeconds(Time.deltaTime);
            if (m_tsTimeRemaining <= TimeSpan.Zero)
            {
                // Clamped so the countdown never goes negative or shows a negative time.
                m_tsTimeRemaining = TimeSpan.Zero;

                // Display and Handle GameOver
                m_pGameOver.renderer.enabled = true;

                m_tsGameOverTimer -= TimeSpan.FromSeconds(Time.deltaTime);
                // Negating zero gives zero, so the exit runs once the five-second grace timer
                // drops below zero, which is about five seconds after time ran out.
                if (m_tsGameOverTimer < -TimeSpan.Zero)
                {
                    // Exit the Shooting Range
                    m_pCLevel.IsMiniGameOpen = false;
                    CGameManager.GetStateManager().ExitState();
                }
            }

            m_pTimeRemaining.text = "Time Remaining: " + m_tsTimeRemaining.Seconds.ToString();

            m_tsWaitForTimerDelay += TimeSpan.FromSeconds(Time.deltaTime);
            // A spawn needs more than 2000 ms since the last attempt and time left in the round,
            // so no robots appear during game over.
            if ((m_tsWaitForTimerDelay > TimeSpan.FromMilliseconds(2000.0D)) &&
                (m_tsTimeRemaining > TimeSpan.Zero))
            {
                SpawnRobot();

                m_tsWaitForTimerDelay = TimeSpan.Zero;
            }


            // Update Robots
            for (int iCount = m_pCLevel.RobotList.Count - 1; iCount >= 0; iCount--)
            {
                // Check if Robot is Out of Boundaries
                if ((m_pCLevel.RobotList[iCount].Position.x - 100 > 1280 && m_pCLevel.RobotList[iCount].Velocity > 0) ||
                    (m_pCLevel.RobotList[iCount].Position.x + 100 < 0 && m_pCLevel.RobotList[iCount].Velocity < 0))
                {
                    // A robot is culled once it is fully past the far edge in its direction of
                    // travel: moving right past x 1380, or moving left past x -100. These are the
                    // spawn points, so a robot just spawned at x 1380 moving left is not culled.
                    // The list is walked from the end so RemoveAt below never skips an element.
                    m_pCLevel.RobotList[iCount].IsDead = true;
                }

                // Update or Destroy
                if (m_pCLevel.RobotList[iCount].IsDead == true)
                {
                    // Remove from the Model List
                    m_pCLevel.RobotList.RemoveAt(iCount);
                }
                else
                {
                    // Update Robot
                    m_pCLevel.RobotList[iCount].Update();

                    // Check if Beer is Playing with Robot
                    if (m_pCLevel.RobotList[iCount].GetBeer() != null)
                    {
                    }
                }
            }


            // Update Bullets
            for (int iCount = m_pCLevel.BulletList.Count - 1; iCount >= 0; iCount--)
            {
                // Update or Destroy
                if (m_pCLevel.BulletList[iCount].IsDead == true)
                {
                    // Remove from the Model List
                    m_pCLevel.BulletList.RemoveAt(iCount);
                }
                else
                {
                    // Update Bullet
                    m_pCLevel.BulletList[iCount].Update();


                    // Check for Collision
                    foreach (CRobot pCRobot in m_pCLevel.RobotList)
                    {
                        // Dead robots are skipped. The circles belong to images shared by every
                        // robot and bottle, so they are moved to this robot's position and scale
                        // right before its tests.
                        if (pCRobot.IsDead == false)
                        {
                            foreach (CCircle circle in m_pCRobotImage.CircleList)
                            {
                                circle.CalcTransformedPosition(pCRobot.Position, 0, pCRobot.Scale);
                            }

                            // Check for Robot's BEER
                            foreach (CCircle circle in m_pCBeerBottleImage.CircleList)
                            {
                                circle.CalcTransformedPosition(pCRobot.GetBeer().GetPosition(), 0, pCRobot.GetBeer().Scale);
                            }

                            // Compare Circle positions for Bullets vs. Robot
                            if ((m_pCLevel.BulletList[iCount].Scale == 0) &&
                                (pCRobot.Intersects(m_pCLevel.BulletList[iCount].Position) == true))
                            {
                                // Move on to next Robot
                                continue;
                            }

                            // Hits only count while the bullet's Scale is 0. A bullet that hits
                            // the robot's body takes the continue above to the next robot, so it
                            // cannot also score on this robot's bottle.
                            if ((m_pCLevel.BulletList[iCount].Scale == 0) &&
                                (pCRobot.GetBeer() != null) &&
                                (pCRobot.GetBeer().Intersects(m_pCLevel.BulletList[iCount].Position) == true))
                            {
                                CGameManager.GetAudioManager().PlaySound("Bottle.Smash", 1.0f);

                                // Score
                                m_pCLevel.GetPlayer().Score += Math.Abs(pCRobot.Velocity);
                                // Each bottle hit adds the robot's speed whatever its direction,
                                // so 1 to 5: a robot at -3.5 adds 3.5. The display shows the score
                                // cut to a whole number.
                                m_pScore.text = "Score: " + ((int)(m_pCLevel.GetPlayer().Score)).ToString();
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Touches are read once per rendered frame and only while the round has time left, so no
        /// shots fire during game over.
        /// </summary>
        public void Update()
        {
            if (m_tsTimeRemaining > TimeSpan.Zero)
            {
                HandleInput();
            }
        }
    }
}
