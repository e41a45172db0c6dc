/*
 * Runs the location screen for a stage. It builds the background and actor sprites from the
 * player's current location, then steps a state machine held in m_pStageStateEnum once per fixed
 * step. That machine fades the screen in, plays conversation lines with their pre-line, response
 * and post-line command lists, shows topic and answer buttons, handles using an inventory item,
 * and finally leaves to the map or replays the stage's own conversation. Initialize must run
 * before the update callbacks, because it caches the level, player, stage and scene objects they
 * read. Pointer input arrives only through HandleInput, which an outside caller invokes; its
 * clicks set m_pStageStateEnum, and FixedUpdate acts on that state on later steps.
 * m_pCScriptActions.Update receives this component along with each command list.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;


namespace VELRALIX.TrailerParkKingEp2.Controller.Behaviors
{

    public class LocationScreenAI : MonoBehaviour
    {

        #region Class Member Declarations...
        //
        // ~~ Class Member Declarations ~~
        // Group all class member declarations in this region - they are:
        // Public Member Declarations:
        // Public Properties:
        // Protected Member Declarations:
        // Protected Properties:
        // Private Member Declarations:
        private TimeSpan m_tsTest = TimeSpan.Zero;

        /// <summary>
        /// The scene's LocationScreen object, found and registered in Awake; Awake throws if it is
        /// absent.
        /// </summary>
        private GameObject m_pLocationScreen;
        /// <summary>
        /// Prefab cloned once per stage actor by AddStageActors; it must carry an ActorAI
        /// component, which is fetched by type name and handed the model actor.
        /// </summary>
        public tk2dSprite m_pActorPrefab;
        /// <summary>
        /// Sprite collections searched by asset name: an actor's collection must be named as its
        /// sprite sheet enum text plus " Collection", and AddStageActors throws when none matches.
        /// </summary>
        public tk2dSpriteCollectionData[] m_ptk2dSpriteCollectionData;
        /// <summary>
        /// Prefab for SpawnLargeExplosion; its ParticleEmitter children are fired once when it
        /// spawns, as are those of the hand explosion prefab used by SpawnSmallExplosion.
        /// </summary>
        public GameObject m_pLargeExplosionPrefeb;
        public GameObject m_pHandExplosionPrefeb;
        /// <summary>
        /// Message prefab holding text meshes tagged Style1, Style2 and Style3; SpawnMessage fills
        /// and shows the one matching the message's Style.
        /// </summary>
        public GameObject m_pMessagePrefab;
        /// <summary>
        /// Slot prefab for SpawnInventoryItemList; it needs a child sprite tagged InventoryItem
        /// that has an InventoryItemAI, and that child's parent gets the renderer and collider the
        /// click raycast can hit.
        /// </summary>
        public GameObject m_pInventorySlotPrefrab;
        /// <summary>
        /// Prefab for each topic or answer button; BuildConversationList and BuildDialog expect a
        /// tk2dSprite, a tk2dTextMesh and a TextButtonAI among its children, and HandleMouseDown
        /// expects the TextButtonAI on the image's parent.
        /// </summary>
        public GameObject m_pTextButton;

        /// <summary>
        /// Shows the pointer position after CorrectScreenOrigin, rounded to whole numbers,
        /// rewritten on every HandleInput call.
        /// </summary>
        private tk2dTextMesh m_pMouseCoordinates;
        /// <summary>
        /// Background sprite rebuilt from a Resources texture for each stage; it is the same object
        /// GameObject.Find("Background") returns, so actors, messages and explosions parented there
        /// sit under it.
        /// </summary>
        private tk2dSpriteFromTexture m_pBackground;
        private tk2dSprite m_pDialogBox;
        private tk2dSprite m_pMouseCursor;
        /// <summary>
        /// Shows the selected item's sprite while an item is in use; turned on when an item is
        /// picked, off by CancelButton or when AdvancingDialogue clears SelectedItem.
        /// </summary>
        private tk2dSprite m_pMouseItem;
        /// <summary>
        /// Full-screen black sprite whose alpha is the fade: 1 is fully black, 0 clear;
        /// m_fLightsAlphaOffset holds the value last set on it.
        /// </summary>
        private tk2dSprite m_pFadeBackground;
        /// <summary>
        /// Shown only while waiting for ordinary pointer input and only when the stage's exit is
        /// unlocked; any conversation start hides it.
        /// </summary>
        private tk2dSprite m_pBackButton;
        private tk2dSprite m_pSheep;
        private tk2dTextMesh m_pMessage;
        /// <summary>
        /// The inventory and cancel buttons alternate: picking an item hides the inventory button
        /// and shows cancel, and clicking cancel reverses that.
        /// </summary>
        private tk2dSprite m_pInventoryButton;
        private tk2dSprite m_pCancelButton;
        /// <summary>
        /// Heading over the dialog box; its local x also fixes the button layout, whose full width
        /// is twice that x's absolute value.
        /// </summary>
        private tk2dTextMesh m_pDialogLabel;
        private tk2dSprite m_pCloseDialogButton;

        ///////////////////////////////////////////////////////////////////////
        // Game State Declarations:
        private Model.Domain.CStage m_pCStage;
        /// <summary>
        /// Stage whose exit commands are running, captured in InitializingOnExitCommands;
        /// LeavingStage reads ExitToMap from it rather than from m_pCStage, which ChangeStage or
        /// ChangeLocation may replace in the meantime.
        /// </summary>
        private Model.Domain.CStage m_pCExitFromStage;
        private Model.Domain.CLocation m_pCLocation;
        /// <summary>
        /// Conversation being played; set on stage entry, by actor clicks and by
        /// ProcessConversation, and reset and nulled once AdvancingDialogue finds neither a next
        /// line nor a next conversation.
        /// </summary>
        private Model.Domain.CConversation m_pCConversation;
        /// <summary>
        /// Answer picked for the current line, or null when a line without answers was skipped by a
        /// click; ExecutingResponseCommands runs its CommandList.
        /// </summary>
        private Model.Domain.CAnswer m_pCAnswer;
        /// <summary>
        /// Current state of the screen; FixedUpdate moves it on by at most one case per fixed step,
        /// while HandleMouseDown and HandleInput set it on clicks and key presses.
        /// </summary>
        private StageStateEnum m_pStageStateEnum;
        /// <summary>
        /// When true, ExecutingPreLineCommands stops waiting on its commands and moves straight to
        /// AdvancingDialogue, clearing the flag as it goes.
        /// </summary>
        private bool m_bAdvanceDialogue;
        /// <summary>
        /// Alpha of the black fade overlay, from 1 down to 0; EnteringStage lowers it by 1/42 per
        /// fixed step and SetLightsAlpha can set it directly.
        /// </summary>
        private float m_fLightsAlphaOffset;
        /// <summary>
        /// Time gathered in AdvancingDialogue; the line moves on once it passes 300 ms, and it is
        /// then put back to zero.
        /// </summary>
        private TimeSpan m_tsCommandDelay;
        /// <summary>
        /// Pointer position after CorrectScreenOrigin, refreshed by HandleInput; it is the point
        /// given to OnClick and OnHover, and it starts at (640, 360).
        /// </summary>
        private Vector3 m_vecMousePosition;
        /// <summary>
        /// Camera position saved on stage entry before the camera moves to the origin; LeavingStage
        /// puts it back when exiting to the map.
        /// </summary>
        private Vector3 m_vecMapSavePosition;
        /// <summary>
        /// Runs script commands; every Update call gets a command list and this component.
        /// </summary>
        private Controller.Services.CScriptActions m_pCScriptActions;
        /// <summary>
        /// The exiting stage's ScriptCommandList, taken when exit begins; Initialize starts it as
        /// an empty list.
        /// </summary>
        private List<Model.Commands.CCommand> m_pCOnExitCommandList;
        /// <summary>
        /// Topics found for the clicked actor by FindConversationList; BuildConversationList sorts
        /// this list in place.
        /// </summary>
        private List<Model.Domain.CConversation> m_pCConversationList;
        ///////////////////////////////////////////////////////////////////////
        #region Shortcuts to Game Model...
        private Model.Domain.CLevel m_pCLevel;
        /// <summary>
        /// Player from the level; only its Location is read, in Initialize.
        /// </summary>
        private Model.Domain.CPlayer m_pCPlayer;
        #endregion Shortcuts to Game Model...
        #endregion Class Member Declarations...


        #region Construction and Destruction...
        //
        // ~~ Construction and Destruction ~~
        // Put your constructors, destructors, Awake, and Start here. In addition, if this is a singleton
        // or a second-generation component, add the singleton and second-generation methods to retrieve this 
        // component in this region.
        //
        // ~~ Awake ~~
        // MonoBehavior method called before Start(), only 
        // called once, ever, by Unity
        private void Awake()
        {
            //
            // Start by obtaining a reference to the GameObject LocationScreen in the game scene...
            m_pLocationScreen = GameObject.Find("LocationScreen");
            // Registration happens before SetActive(false); GameObject.Find does not return
            // inactive objects, so the lookup and registration must happen while the object is
            // still active.
            if (m_pLocationScreen != null)
            {
                //
                // ...register it...
                Controller.Services.CGameManager.GetRegistryManager().Add(m_pLocationScreen);
                //
                // ...and hide it until we need it later...
                m_pLocationScreen.SetActive(false);
            }
            else
            {
                // A missing LocationScreen stops startup with an exception, unlike the other
                // lookups in this class, which log and pause.
                throw new Exception("ERROR: Unable to Find GameObject LocationScreen");
            }
        }
        #endregion Construction and Destruction...


        #region Start Method...
        //
        // ~~ Start ~~
        // MonoBehavior method called before first frame update
        private void Start()
        {
        }
        #endregion Start Method ...


        #region Public Member Methods...
        //
        // ~~ Public Member Methods ~~
        // Group all public member methods in this region - they are public functions in the class that are 
        // expected to be used by other classes to interact with this class - optional to have...
        //
        //
        // ~~ Initialize ~~ 
        // Group your initializtion code here...
        public void Initialize()
        {
            //
            //  Attempt to shortcut the game model...
            m_pCLevel = Model.Services.CServiceLocator.GetLevel();
            // The level's player is cast to CPlayer, and the active stage of its Location becomes
            // m_pCStage, which BuildBackground and AddStageActors below read.
            m_pCPlayer = (Model.Domain.CPlayer)m_pCLevel.GetPlayer();
            m_pCLocation = m_pCPlayer.Location;
            m_pCStage = m_pCLocation.GetActiveStage();
            //
            //  Initialize the game state
            m_fLightsAlphaOffset = 1f;
            m_bAdvanceDialogue = false;
            m_tsCommandDelay = TimeSpan.Zero;
            // (640, 360) is the middle of a 1280 by 720 frame in the top-left-origin coordinates
            // used throughout this class; the Vector2 converts with z set to 0.
            m_vecMousePosition = new Vector2(640f, 360f);
            m_pCConversationList = null;
            m_pCOnExitCommandList = new List<Model.Commands.CCommand>();
            // EnteringStage makes the following fixed steps fade the black overlay out before the
            // stage's first conversation starts.
            m_pStageStateEnum = StageStateEnum.EnteringStage;
            //
            // Cache GameObjects
            try
            {
                // GameObject.Find returns null for a missing or inactive object, and calling
                // GetComponent on that null throws, which the catch below turns into a log and
                // Debug.Break; the per-object null checks that follow only catch objects that
                // exist but lack the component.
                m_pFadeBackground = (tk2dSprite)GameObject.Find("LocationFade").GetComponent(typeof(tk2dSprite));
                m_pMouseCursor = (tk2dSprite)GameObject.Find("MousePointer").GetComponent(typeof(tk2dSprite));
                m_pMouseItem = (tk2dSprite)GameObject.Find("MouseItem").GetComponent(typeof(tk2dSprite));
                m_pBackButton = (tk2dSprite)GameObject.Find("BackButton").GetComponent(typeof(tk2dSprite));
                m_pBackground = (tk2dSpriteFromTexture)GameObject.Find("Background").GetComponent(typeof(tk2dSpriteFromTexture));
                m_pSheep = (tk2dSprite)GameObject.Find("Sheep").GetComponent(typeof(tk2dSprite));
                m_pMouseCoordinates = (tk2dTextMesh)GameObject.Find("MouseCoordinates").GetComponent(typeof(tk2dTextMesh));
                m_pMessage = (tk2dTextMesh)GameObject.Find("LocationMessage").GetComponent(typeof(tk2dTextMesh));
                if (m_pMessage == null)
                {
                    //
                    // ...warn about the object, then bail out...
                    Debug.Log("Error: Unable to Find LocationMessage...");
                    // Debug.Break only pauses the editor at the end of the frame; this method
                    // keeps running after it.
                    Debug.Break();
                }
                else
                {
                    // The location message stays hidden until EnableMessage gives it text.
                    m_pMessage.renderer.enabled = false;
                }
                m_pDialogBox = (tk2dSprite)GameObject.Find("DialogBox").GetComponent(typeof(tk2dSprite));
                if (m_pDialogBox == null)
                {
                    //
                    // ...warn about the object, then bail out...
                    Debug.Log("Error: Unable to Find Conversation Box...");
                    Debug.Break();
                }
                else
                {
                    // The dialog box and its label appear only while BuildDialog or
                    // BuildConversationList has put buttons on it; DestroyDialog hides them again.
                    m_pDialogBox.renderer.enabled = false;
                }
                m_pDialogLabel = (tk2dTextMesh)GameObject.Find("DialogLabel").GetComponent(typeof(tk2dTextMesh));
                if (m_pDialogLabel == null)
                {
                    //
                    // ...warn about the object, then bail out...
                    Debug.Log("Error: Unable to Find Dialog Label...");
                    Debug.Break();
                }
                else
                {
                    m_pDialogLabel.renderer.enabled = false;
                }
                m_pInventoryButton = (tk2dSprite)GameObject.Find("InventoryButton").GetComponent(typeof(tk2dSprite));
                if (m_pInventoryButton == null)
                {
                    //
                    // ...warn about the object, then bail out...
                    Debug.Log("Error: Unable to Find Inventory Button...");
                    Debug.Break();
                }
                else
                {
                    // With its collider off, the raycast in HandleMouseDown can't hit the
                    // inventory button; WaitingForMouseInput switches both renderer and collider
                    // back on at every fixed step.
                    m_pInventoryButton.collider.enabled = false;
                    m_pInventoryButton.renderer.enabled = false;
                }
                m_pCancelButton = (tk2dSprite)GameObject.Find("CancelButton").GetComponent(typeof(tk2dSprite));
                if (m_pCancelButton == null)
                {
                    //
                    // ...warn about the object, then bail out...
                    Debug.Log("Error: Unable to Find Cancel Button...");
                    Debug.Break();
                }
                else
                {
                    // Cancel appears only after an item has been picked from the inventory list.
                    m_pCancelButton.collider.enabled = false;
                    m_pCancelButton.renderer.enabled = false;
                }
                m_pCloseDialogButton = (tk2dSprite)GameObject.Find("CloseButton").GetComponent(typeof(tk2dSprite));
                if (m_pCloseDialogButton == null)
                {
                    //
                    // ...warn about the object, then bail out...
                    Debug.Log("Error: Unable to Find Close Button...");
                    Debug.Break();
                }
                else
                {
                    // The close button is shown by BuildConversationList and not by BuildDialog,
                    // so only the topic list can be dismissed with it.
                    m_pCloseDialogButton.collider.enabled = false;
                    m_pCloseDialogButton.renderer.enabled = false;
                }
            }
            catch (Exception)
            {
                //
                // ...warn, then bail out...
                Debug.Log("Error: Unable to Find Required Asset Component...");
                Debug.Break();
            }
            //
            // ...verify...
            if (m_pFadeBackground == null
                || m_pMouseCursor == null
                || m_pMouseItem == null 
                || m_pBackButton == null
                || m_pBackground == null
                || m_pMessage == null
                || m_pSheep == null)
            {
                //
                // ...warn, then bail out...
                Debug.Log("Error: Unable to Find Required GameObject Asset...");
                Debug.Break();
            }
            //
            // ...initialize some things...
            m_pMouseCursor.renderer.enabled = false;
            // The cursor starts hidden; Draw shows it only in the two mouse-waiting states.
            m_pBackButton.renderer.enabled = false;
            m_pBackButton.collider.enabled = false;
            //
            // ...initialize the stage...
            BuildBackground();
            // BuildBackground reads the m_pCStage set above, and AddStageActors parents each actor
            // sprite under the Background object.
            AddStageActors();
            //
            // ...initialize the script action service...
            m_pCScriptActions = new Controller.Services.CScriptActions();
            // A new CScriptActions is created on every Initialize, so nothing from an earlier
            // visit's instance is reused.
            m_pCScriptActions.Initialize();
            //
            // ...re/activate screen...
            m_pBackground.renderer.enabled = true;
            m_pFadeBackground.renderer.enabled = true;
            // Starting fully black matches m_fLightsAlphaOffset = 1, from which EnteringStage
            // fades down to 0.
            m_pFadeBackground.color = new Color(0f, 0f, 0f, 1f);
            this.gameObject.SetActive(true);
        }
        #endregion Public Member Methods...


        #region Private and Protected Member Methods...
        //
        // ~~ Private and Protected Member Methods ~~
        // Group all protected and private member methods in this region - they are protected and private methods 
        // that will never need to be called by other classes (like helper methods)
        private void BuildBackground()
        {
            //
            //  Look Up the Background for this Location...
            Texture2D ptexBackground = Resources.Load("Backgrounds/" + m_pCStage.StageType.ToString()) as Texture2D;
            // The texture is loaded from Resources under Backgrounds/ and named by the stage
            // type's text, so a StageType value Foo loads Backgrounds/Foo; Create rebuilds the
            // sprite at the tk2d camera's size and keeps its current anchor.
            m_pBackground.Create(tk2dSpriteCollectionSize.ForTk2dCamera(), ptexBackground, m_pBackground.anchor);
        }
        /// <summary>
        /// Spaws all actors in a stage into the scene hierarchy per their defined z-axis.
        /// </summary>
        private void AddStageActors()
        {
            //
            // ...do the easy things first...
            Vector3 vecPosition   = Vector2.zero;

            // iDepth starts at 1 and rises once per actor, giving z values of -0.01, -0.02 and so
            // on, so the order of ActorList decides how the actor sprites stack.
            Int32 iSpriteId       = 0;
            Int32 iDepth          = 1;
            Boolean bFound        = false;
            String sCollectionName = string.Empty;
            foreach (Model.Domain.CActor pCActor in m_pCStage.ActorList)
            {
                //
                // ...create the sprite...
                tk2dSprite pSprite = Instantiate(m_pActorPrefab, this.transform.position, Quaternion.identity) as tk2dSprite;
                if (pSprite == null)
                {
                    Debug.Log("Error: m_ptk2dLogoSprite = null");
                }
                //
                // ...handle visability...
                if (!pCActor.Visible)
                {
                    // Invisible actors are still spawned, parented and positioned; only their
                    // renderer is off.
                    pSprite.renderer.enabled = false;
                }
                //
                // ...set the root in the scene hierarchy...
                pSprite.transform.parent = GameObject.Find("Background").transform;
                //
                // ...adjust screen position - note that tk2d is dificult to work with when it comes to screen placement
                // my plan is to work with the sprite backgrounds using top-left as the point of origin, becuase it seems like most
                // art programs blit the image to the screen in this fashion, where as tk2d uses the center...
                vecPosition.x = pCActor.Position.x - 640f;
                vecPosition.y = 360f - pCActor.Position.y;
                vecPosition.z = iDepth * -0.01f;
                pSprite.transform.localPosition = vecPosition;
                //
                // ...set each image...
                sCollectionName = pCActor.Image.m_pSpriteSheetEnum.ToString() + " Collection";
                bFound        = false;
                foreach (tk2dSpriteCollectionData pTk2dSpriteCollectionData in m_ptk2dSpriteCollectionData)
                {
                    if (sCollectionName == pTk2dSpriteCollectionData.name)
                    {
                        // The -1 given as the fallback id is what marks a file name missing from
                        // the collection.
                        iSpriteId = pTk2dSpriteCollectionData.GetSpriteIdByName(pCActor.Image.FileName, -1);
                        if (iSpriteId == -1)
                        {
                            Debug.Log("Error: Unable to Get Sprite = " + pCActor.Image.FileName + "...");
                            Debug.Break();
                        }
                        //
                        // ...get the appropriate sprite...
                        pSprite.SetSprite(pTk2dSpriteCollectionData, iSpriteId);
                        bFound = true; 
                        // Only the first collection with a matching name is used.
                        break;
                    }
                }
                if (!bFound)
                {
                    //
                    // ...abort, notify user...
                    throw new Exception(this.name + " could NOT Find Collection");
                }
                //
                // ...initialize the ActorAI Scripted Component...
                ((ActorAI)pSprite.GetComponent("ActorAI")).SetActor(pCActor);
                //
                //
                // ...increment the depth...
                iDepth++;
            }
        }
        /// <summary>
        /// Removes every actor in a stage by clearing them from the visible heirarchy, and then freeing them from memory
        /// </summary>
        private void RemoveStageActors()
        {
            // Every tk2dSprite under the background is removed except the object named Background,
            // so sprite children besides actors go too.
            foreach (tk2dSprite pActor in m_pBackground.GetComponentsInChildren(typeof(tk2dSprite)))
            {
                if (pActor.name != "Background")
                {
                    // Destroy only takes effect at the end of the frame, so the renderer is
                    // switched off at once; ChangeStage and ChangeLocation add the new actors
                    // within the same call, and the old ones must not show meanwhile.
                    pActor.renderer.enabled = false;
                    Destroy(pActor.gameObject);
                }
            }
        }
        /// <summary>
        /// Spawns a large explosion effect.
        /// </summary>
        /// <param name="iX">The X co-ordinate of the explosion to spawn.</param>
        /// <param name="iY">The Y co-ordinate of the explosion to spawn.</param>
        public void SpawnLargeExplosion(Int32 iX, Int32 iY)
        {
            GameObject pLargeExplosionView = null;
            Vector3 vecPosition = new Vector3();
            //
            // ...create the particle...
            pLargeExplosionView = (GameObject)Instantiate(m_pLargeExplosionPrefeb, this.transform.position, Quaternion.identity);
            if (pLargeExplosionView == null)
            {
                //
                Debug.Log("Error: m_pLargeExplosionView = null");
                Debug.Break();
            }
            //
            // ...set the root in the scene hierarchy...
            pLargeExplosionView.transform.parent = GameObject.Find("Background").transform;
            //
            // ...set the translation...
            vecPosition.x = iX;
            vecPosition.y = iY;
            vecPosition.z = -10.0f;
            // Each ParticleEmitter found in the prefab is asked for the first emitter on itself or
            // its children, which Unity takes from the object itself when it has one, and that
            // emitter fires one burst.
            pLargeExplosionView.transform.localPosition = vecPosition;
            //
            // ...set the emitter...
            foreach (ParticleEmitter pParticleEmitter in pLargeExplosionView.GetComponentsInChildren(typeof(ParticleEmitter)))
            {
                (pParticleEmitter.GetComponentInChildren(typeof(ParticleEmitter)) as ParticleEmitter).Emit();
            }
        }
        /// <summary>
        /// Spawns a small explosion effect.
        /// </summary>
        /// <param name="iX">The X co-ordinate of the explosion to spawn.</param>
        /// <param name="iY">The Y co-ordinate of the explosion to spawn.</param>
        public void SpawnSmallExplosion(Int32 iX, Int32 iY)
        {
            GameObject pLargeExplosionView = null;
            Vector3 vecPosition = new Vector3();
            //
            // ...create the particle...
            pLargeExplosionView = (GameObject)Instantiate(m_pHandExplosionPrefeb, this.transform.position, Quaternion.identity);
            if (pLargeExplosionView == null)
            {
                //
                Debug.Log("Error: m_pLargeExplosionView = null");
                Debug.Break();
            }
            //
            // ...set the root in the scene hierarchy...
            pLargeExplosionView.transform.parent = GameObject.Find("Background").transform;
            //
            // ...set the translation...
            vecPosition.x = iX;
            vecPosition.y = iY;
            vecPosition.z = -1f;
            pLargeExplosionView.transform.localPosition = vecPosition;
            //
            // ...set the emitter...
            foreach (ParticleEmitter pParticleEmitter in pLargeExplosionView.GetComponentsInChildren(typeof(ParticleEmitter)))
            {
                (pParticleEmitter.GetComponentInChildren(typeof(ParticleEmitter)) as ParticleEmitter).Emit();
            }
        }
        /// <summary>
        /// Spawns one floating text per call from the message prefab; the three branches differ
        /// only in the child tag searched, and any other Style value logs and pauses without
        /// spawning anything. Spawned messages stay until ClearMessages removes them.
        /// </summary>
        public void SpawnMessage(Model.Domain.CMessage pCMessage, Color pColor)
        {
            GameObject pGameObject    = null;
            tk2dTextMesh pTextMesh    = null;
            //
            //  Determine which message style to display..
            if (pCMessage.Style == 1)
            {
                // The message position uses the same conversion as actors: a message at (100, 50)
                // lands at local (-540, 310) with z -3.
                pGameObject = (GameObject)Instantiate(m_pMessagePrefab, this.transform.position, Quaternion.identity);
                if (pGameObject == null)
                {
                    Debug.Log("Error: Failed to Spawn Message...");
                    Debug.Break();
                }
                //
                // ...grab the text message component...
                foreach (tk2dTextMesh pTk2dTextMesh in pGameObject.GetComponentsInChildren(typeof(tk2dTextMesh)))
                {
                    // The first text mesh tagged with the chosen style is filled and shown; the
                    // prefab's other style meshes keep whatever renderer state the prefab gives
                    // them.
                    if (pTk2dTextMesh.tag == "Style1")
                    {
                        pTextMesh = pTk2dTextMesh;
                        break;
                    }
                }
                if (pTextMesh == null)
                {
                    Debug.Log("Error: Unable to Find TextMesh Style1...");
                    Debug.Break();
                }
                //
                // ...set the root in the scene hierarchy...
                pGameObject.transform.parent = GameObject.Find("Background").transform;
                //
                // ...set the translation...
                pGameObject.transform.localPosition = new Vector3(
                    pCMessage.Position.x - 640f, 
                    360f - pCMessage.Position.y, 
                    -3f);
                //
                // ...configure the message...
                pTextMesh.text = pCMessage.sbText.ToString();
                pTextMesh.color = pColor;
                pTextMesh.renderer.enabled = true;
            }
            else if (pCMessage.Style == 2)
            {
                pGameObject = (GameObject)Instantiate(m_pMessagePrefab, this.transform.position, Quaternion.identity);
                if (pGameObject == null)
                {
                    Debug.Log("Error: Failed to Spawn Message...");
                    Debug.Break();
                }
                //
                // ...grab the text message component...
                foreach (tk2dTextMesh pTk2dTextMesh in pGameObject.GetComponentsInChildren(typeof(tk2dTextMesh)))
                {
                    if (pTk2dTextMesh.tag == "Style2")
                    {
                        pTextMesh = pTk2dTextMesh;
                        break;
                    }
                }
                if (pTextMesh == null)
                {
                    Debug.Log("Error: Unable to Find TextMesh Style2...");
                    Debug.Break();
                }
                //
                // ...set the root in the scene hierarchy...
                pGameObject.transform.parent = GameObject.Find("Background").transform;
                //
                // ...set the translation...
                pGameObject.transform.localPosition = new Vector3(
                    pCMessage.Position.x - 640f,
                    360f - pCMessage.Position.y,
                    -3f);
                //
                // ...configure the message...
                pTextMesh.text = pCMessage.sbText.ToString();
                pTextMesh.color = pColor;
                pTextMesh.renderer.enabled = true;
            }
            else if (pCMessage.Style == 3)
            {
                pGameObject = (GameObject)Instantiate(m_pMessagePrefab, this.transform.position, Quaternion.identity);
                if (pGameObject == null)
                {
                    Debug.Log("Error: Failed to Spawn Message...");
                    Debug.Break();
                }
                //
                // ...grab the text message component...
                foreach (tk2dTextMesh pTk2dTextMesh in pGameObject.GetComponentsInChildren(typeof(tk2dTextMesh)))
                {
                    if (pTk2dTextMesh.tag == "Style3")
                    {
                        pTextMesh = pTk2dTextMesh;
                        break;
                    }
                }
                if (pTextMesh == null)
                {
                    Debug.Log("Error: Unable to Find TextMesh Style3...");
                    Debug.Break();
                }
                //
                // ...set the root in the scene hierarchy...
                pGameObject.transform.parent = GameObject.Find("Background").transform;
                //
                // ...set the translation...
                pGameObject.transform.localPosition = new Vector3(
                    pCMessage.Position.x - 640f,
                    360f - pCMessage.Position.y,
                    -3f);
                //
                // ...configure the message...
                pTextMesh.text = pCMessage.sbText.ToString();
                pTextMesh.color = pColor;
                pTextMesh.renderer.enabled = true;
            }
            else
            {
                Debug.Log("Error: Undefined Message Style...");
                Debug.Break();
            }

        }
        public void SpawnInventoryItemList()
        {
            // iIndex starts at 1, so even the first slot is offset from the inventory button by
            // one full step.
            Int32 iIndex             = 1;
            Int32 iSpriteId          = 0;
            GameObject pInventorySlot = null;
            Vector3 vecPosition      = new Vector3();
            foreach (Model.Domain.CItem pCItem in m_pCLevel.ItemList)
            {
                pInventorySlot = Instantiate(m_pInventorySlotPrefrab, this.transform.position, Quaternion.identity) as GameObject;
                if (pInventorySlot == null)
                {
                    Debug.Log("Error: Unable to Instantiate Inventory Slot Prefab...");
                    Debug.Break();
                }
                //
                // ...set the root in the scene hierarchy...
                pInventorySlot.transform.parent = m_pInventoryButton.transform;
                //
                foreach (tk2dSprite pSprite in pInventorySlot.GetComponentsInChildren(typeof(tk2dSprite)))
                {
                    if (pSprite.tag == "InventoryItem")
                    {
                        //
                        // ...get the item...
                        iSpriteId = pSprite.GetSpriteIdByName(pCItem.Actor.Image.FileName);
                        // -1 means the item's file name is not in the item sprite's collection.
                        if (iSpriteId == -1)
                        {
                            //
                            // ...notify user, then bail out...
                            Debug.Log("Error: Sprite " + pCItem.Actor.Image.FileName + " was NOT found...");
                            Debug.Break();
                        }
                        // Slots step diagonally: x = extents.x * 2 * iIndex and y = extents.y * 2
                        // * iIndex - 10 * (iIndex - 1); with button extents (20, 15), slots 1, 2
                        // and 3 sit at (40, 30), (80, 50) and (120, 70).
                        pSprite.spriteId = iSpriteId;
                        //
                        // ...position the slot...
                        vecPosition.x = m_pInventoryButton.GetBounds().extents.x * 2.5f * iIndex * 0.8f;
                        vecPosition.y = m_pInventoryButton.GetBounds().extents.y * 2.5f * iIndex * 0.8f - 10 * (iIndex - 1);
                        vecPosition.z = 0f;
                        pInventorySlot.transform.localPosition = vecPosition;
                        //
                        // ...handle the scaling...
                        float fScale = pSprite.transform.parent.renderer.bounds.extents.x / Mathf.Max(pSprite.renderer.bounds.extents.x, pSprite.renderer.bounds.extents.y);
                        // fScale fits the item into its slot by dividing the slot's half-width by
                        // the item's larger half-extent; a slot extent of 20 with item extents
                        // (40, 10) gives 0.5.
                        pSprite.transform.localScale = new Vector3(
                            fScale,
                            fScale,
                            1f);
                        ((InventoryItemAI)pSprite.GetComponent(typeof(InventoryItemAI))).SetItem(pCItem);
                        // The item's parent gets its renderer and collider switched on, which
                        // makes it a target for the raycast in HandleMouseDown.
                        pSprite.transform.parent.renderer.enabled = true;
                        pSprite.renderer.enabled = true;
                        pSprite.transform.parent.collider.enabled = true;
                    }
                }
                iIndex++;
            }
        }
        /// <summary>
        /// Builds and presents a list of conversations relative to the current actor in a radial.
        /// </summary>
        private void BuildConversationList()
        {
            //
            // ...setup the m_pStageStateEnum...
            Vector3 vecPosition          = Vector3.zero;
            GameObject pTextButton       = null; 
            tk2dSprite pButtonImage      = null;
            tk2dTextMesh pButtonText     = null;
            TextButtonAI pTextButtonAI   = null;
            Int32 iIndex                 = 1;
            Int32 iLevel                 = 0;
            Int32 iOffset                = 0;
            //
            // ...show buttons...
            m_pDialogLabel.text               = "Ask About:";
            m_pDialogBox.renderer.enabled     = true;
            m_pDialogLabel.renderer.enabled   = true;
            m_pCloseDialogButton.renderer.enabled = true;
            // Clicking the close button calls DestroyDialog and returns to WaitingForMouseInput
            // without starting a conversation.
            m_pCloseDialogButton.collider.enabled = true;
            //
            // ...sort ...
            m_pCConversationList.Sort(new Comparison<Model.Domain.CConversation>((Model.Domain.CConversation p1, Model.Domain.CConversation p2) => { return p2.Text.Length.CompareTo(p1.Text.Length); }));
            //
            // ...create buttons...
            float fMaxScale = 0f;
            // The list has just been sorted longest text first, in place on the list
            // FindConversationList returned, so wide full-row buttons come before the short ones
            // that can pair up on one row.
            float fMinScale = 0f;
            foreach (Model.Domain.CConversation pConversation in m_pCConversationList)
            {
                //
                // ...instantiate the object...
                pTextButton = Instantiate(m_pTextButton, this.transform.position, Quaternion.identity) as GameObject;
                if (pTextButton == null)
                {
                    Debug.Log("Unable to Instantiate Text Button Prefab...");
                    Debug.Break();
                }
                //
                // ...intantiate the button image...
                pButtonImage = (tk2dSprite)pTextButton.GetComponentInChildren(typeof(tk2dSprite));
                if (pButtonImage == null)
                {
                    Debug.Log("Unable to Find Button Image...");
                    Debug.Break();
                }
                //
                // ...instantiate the button text...
                pButtonText = (tk2dTextMesh)pTextButton.GetComponentInChildren(typeof(tk2dTextMesh));
                if (pButtonText == null)
                {
                    Debug.Log("Unable to Find Button Text...");
                    Debug.Break();
                }
                //
                // ...instantiate the behavior...
                pTextButtonAI = (TextButtonAI)pTextButton.GetComponentInChildren(typeof(TextButtonAI));
                if (pTextButtonAI == null)
                {
                    Debug.Log("Unable to Find the TextButtonAI Script...");
                    Debug.Break();
                }
                //
                // ...calculate the scale of the dialog box...
                fMaxScale = Mathf.Abs(m_pDialogLabel.transform.localPosition.x * 2f) / (pButtonImage.renderer.bounds.size.x);
                // The layout width W is twice the label's absolute local x; fMaxScale stretches
                // the image to W and fMinScale to half of W less 5. With label x -200 and image
                // width 40, W is 400, fMaxScale is 10 and fMinScale is (400 - 10) / 80 = 4.875.
                fMinScale = (Mathf.Abs(m_pDialogLabel.transform.localPosition.x * 2f) - 10f)  / (pButtonImage.renderer.bounds.size.x * 2f);

                //
                // ...visualize buttons...
                pButtonText.text = pConversation.Text;
                // Commit rebuilds the text mesh so that its renderer bounds match the new text
                // before the width test below.
                pButtonText.Commit();
                // A last button that would start a row alone gets the full width; otherwise any
                // text wider than the half-width image forces full width, and the rest get half
                // width.
                if (iOffset == 0 && iIndex == m_pCConversationList.Count)
                {
                    pButtonImage.transform.localScale = new Vector3(fMaxScale, 1f, 1f);
                }
                else if(pButtonText.renderer.bounds.size.x > pButtonImage.renderer.bounds.size.x * fMinScale)
                {
                    pButtonImage.transform.localScale = new Vector3(fMaxScale, 1f, 1f);
                }
                else
                {
                    pButtonImage.transform.localScale = new Vector3(fMinScale, 1f, 1f);
                }
                pTextButton.transform.parent = m_pDialogBox.transform;
                // x starts from the label's left edge plus half the image width; an iOffset of 50
                // moves the button right by half of W, plus a 5 unit gap for the second column.
                vecPosition.x = m_pDialogLabel.transform.localPosition.x + pButtonImage.renderer.bounds.size.x * 0.5f;
                vecPosition.x += (iOffset * 0.01f) * Mathf.Abs(m_pDialogLabel.transform.localPosition.x * 2f);
                if (iOffset > 0)
                {
                    vecPosition.x += 5f;
                }
                // Rows go down from the label: the first sits 1.5 image heights below it, and each
                // further row is one image height plus 5 lower.
                vecPosition.y = m_pDialogLabel.transform.localPosition.y - (pButtonImage.renderer.bounds.size.y * 1.5f);
                vecPosition.y -= (iLevel * pButtonImage.renderer.bounds.size.y);
                vecPosition.y -= 5f * iLevel;
                vecPosition.z = -1f;
                pTextButton.transform.localPosition = vecPosition;
                //
                // ...configure the behavior...
                pTextButtonAI.SetConversation(pConversation);
                pButtonImage.renderer.enabled = true;
                pButtonImage.collider.enabled = true;
                pButtonText.renderer.enabled  = true;
                // A full-width button uses a whole row (+100) and a half-width one half a row
                // (+50); at 100 the row ends. Half, half, full puts two buttons on row 0 and one
                // on row 1.
                if (pButtonImage.transform.localScale.x > fMinScale) 
                {
                    iOffset += 100;
                }
                else
                {
                    iOffset += 50;
                }
                if (iOffset >= 100)
                {
                    iLevel++;
                    iOffset = 0;
                }
                iIndex++;
            }
        }
        /// <summary>
        /// Builds and presents a list of answers relative to the current conversation line.
        /// </summary>
        private void BuildDialog()
        {
            //
            // ...setup the m_pStageStateEnum...
            Vector3 vecPosition          = Vector3.zero;
            GameObject pTextButton       = null; 
            tk2dSprite pButtonImage      = null;
            tk2dTextMesh pButtonText     = null;
            TextButtonAI pTextButtonAI   = null;
            Int32 iIndex                 = 1;
            Int32 iLevel                 = 0;
            Int32 iOffset                = 0;
            //
            // ...show buttons...
            m_pDialogLabel.text               = m_pCConversation.GetCurrentLine().Text;
            // The label shows the current line's text instead of a heading, and no close button is
            // offered; the line ends through an answer button or, when it has no answers, a click
            // that hits no collider.
            m_pDialogBox.renderer.enabled     = true;
            m_pDialogLabel.renderer.enabled   = true;
            //
            // ...sort ...
            m_pCConversation.GetCurrentLine().AnswerList.Sort(new Comparison<Model.Domain.CAnswer>((Model.Domain.CAnswer p1, Model.Domain.CAnswer p2) => { return p2.Text.Length.CompareTo(p1.Text.Length); }));
            //
            // ...create buttons...
            float fMaxScale = 0f;
            // Answers are sorted longest first, in place on the current line's AnswerList, and
            // then laid out exactly as in BuildConversationList.
            float fMinScale = 0f;
            foreach (Model.Domain.CAnswer pAnswer in m_pCConversation.GetCurrentLine().AnswerList)
            {
                //
                // ...instantiate the object...
                pTextButton = Instantiate(m_pTextButton, this.transform.position, Quaternion.identity) as GameObject;
                if (pTextButton == null)
                {
                    Debug.Log("Unable to Instantiate Text Button Prefab...");
                    Debug.Break();
                }
                //
                // ...intantiate the button image...
                pButtonImage = (tk2dSprite)pTextButton.GetComponentInChildren(typeof(tk2dSprite));
                if (pButtonImage == null)
                {
                    Debug.Log("Unable to Find Button Image...");
                    Debug.Break();
                }
                //
                // ...instantiate the button text...
                pButtonText = (tk2dTextMesh)pTextButton.GetComponentInChildren(typeof(tk2dTextMesh));
                if (pButtonText == null)
                {
                    Debug.Log("Unable to Find Button Text...");
                    Debug.Break();
                }
                //
                // ...instantiate the behavior...
                pTextButtonAI = (TextButtonAI)pTextButton.GetComponentInChildren(typeof(TextButtonAI));
                if (pTextButtonAI == null)
                {
                    Debug.Log("Unable to Find the TextButtonAI Script...");
                    Debug.Break();
                }

                //
                // ...calculate the scale of the dialog box...
                fMaxScale = Mathf.Abs(m_pDialogLabel.transform.localPosition.x * 2f) / (pButtonImage.renderer.bounds.size.x);
                fMinScale = (Mathf.Abs(m_pDialogLabel.transform.localPosition.x * 2f) - 10f)  / (pButtonImage.renderer.bounds.size.x * 2f);

                //
                // ...visualize buttons...
                pButtonText.text = pAnswer.Text;
                pButtonText.Commit();
                if (iOffset == 0 && iIndex == m_pCConversation.GetCurrentLine().AnswerList.Count)
                {
                    pButtonImage.transform.localScale = new Vector3(fMaxScale, 1f, 1f);
                }
                else if(pButtonText.renderer.bounds.size.x > pButtonImage.renderer.bounds.size.x * fMinScale)
                {
                    pButtonImage.transform.localScale = new Vector3(fMaxScale, 1f, 1f);
                }
                else
                {
                    pButtonImage.transform.localScale = new Vector3(fMinScale, 1f, 1f);
                }
                pTextButton.transform.parent = m_pDialogBox.transform;
                vecPosition.x = m_pDialogLabel.transform.localPosition.x + pButtonImage.renderer.bounds.size.x * 0.5f;
                vecPosition.x += (iOffset * 0.01f) * Mathf.Abs(m_pDialogLabel.transform.localPosition.x * 2f);
                if (iOffset > 0)
                {
                    vecPosition.x += 5f;
                }
                vecPosition.y = m_pDialogLabel.transform.localPosition.y - (pButtonImage.renderer.bounds.size.y * 1.5f);
                vecPosition.y -= (iLevel * pButtonImage.renderer.bounds.size.y);
                vecPosition.y -= 5f * iLevel;
                vecPosition.z = -1f;
                pTextButton.transform.localPosition = vecPosition;
                //
                // ...configure the behavior...
                pTextButtonAI.SetAnswer(pAnswer);
                // Each button's TextButtonAI holds its answer; HandleMouseDown reads it back
                // through IsAnswer and GetAnswer.
                pButtonImage.renderer.enabled = true;
                pButtonImage.collider.enabled = true;
                pButtonText.renderer.enabled = true;
                if (pButtonImage.transform.localScale.x > fMinScale) 
                {
                    iOffset += 100;
                }
                else
                {
                    iOffset += 50;
                }
                if (iOffset >= 100)
                {
                    iLevel++;
                    iOffset = 0;
                }
                iIndex++;
            }
        }
        /// <summary>
        /// Destroys the Inventory list that contains all the items
        /// you are currently carrying.
        /// </summary>
        private void DestroyInventoryItemList()
        {
            foreach (tk2dSprite pSprite in m_pInventoryButton.GetComponentsInChildren(typeof(tk2dSprite)))
            {
                // The slot's collider goes off before Destroy because destruction waits for the
                // end of the frame, and a raycast before then could still hit the dying slot.
                if (pSprite.tag == "InventorySlot")
                {
                    //
                    // ...don't forget to disable this...
                    pSprite.collider.enabled = false; 
                    //
                    // ...disable renderer...
                    pSprite.renderer.enabled = false;
                    //
                    // ...destroy object...
                    Destroy(pSprite.gameObject);
                }
                else if (pSprite.tag == "InventoryItem")
                {
                    //
                    // ...disable renderer...
                    pSprite.renderer.enabled = false;
                    //
                    // ...destroy object...
                    Destroy(pSprite.gameObject);
                }
            }
        }
        /// <summary>
        /// Clears the dialog overlay conversation list.
        /// </summary>
        private void DestroyDialog()
        {
            //
            // ...hide all buttons...
            foreach (tk2dSprite pButtonImage in m_pDialogBox.GetComponentsInChildren(typeof(tk2dSprite)))
            {
                // Buttons are removed in three passes by tag: images, then texts, then the
                // TextButton roots.
                if (pButtonImage.tag == "ButtonImage")
                {
                    pButtonImage.renderer.enabled = false;
                    pButtonImage.collider.enabled = false;
                    Destroy(pButtonImage.gameObject);
                }
            }
            foreach (tk2dTextMesh pButtonText in m_pDialogBox.GetComponentsInChildren(typeof(tk2dTextMesh)))
            {
                if (pButtonText.tag == "ButtonText")
                {
                    pButtonText.renderer.enabled = false;
                    Destroy(pButtonText.gameObject);
                }
            }
            foreach (Transform pTransform in m_pDialogBox.GetComponentsInChildren(typeof(Transform)))
            {
                if (pTransform.tag == "TextButton")
                {
                    Destroy(pTransform.gameObject);
                }
            }
            // With no buttons present the method only hides the box, label and close button, which
            // is all that happens on the repeated calls from ExecutingResponseCommands.
            m_pDialogBox.renderer.enabled   = false;
            m_pDialogLabel.renderer.enabled = false;
            m_pCloseDialogButton.renderer.enabled = false;
            m_pCloseDialogButton.collider.enabled = false;
        }
        public void ClearMessages()
        {
            foreach (Transform pTransform in m_pBackground.GetComponentsInChildren(typeof(Transform)))
            {
                // Destroys every Transform under the background tagged Message, Style1, Style2 or
                // Style3, which matches the text meshes SpawnMessage shows.
                if (pTransform.tag == "Message" || pTransform.tag == "Style1" || pTransform.tag == "Style2" || pTransform.tag == "Style3")
                {
                    Destroy(pTransform.gameObject);
                }
            }
        }
        /// <summary>
        /// Deactivates this instance of the screen so it can be fetrched later from the registry.
        /// </summary>
        public void Deactivate()
        {
            // Actors are removed but the background is only hidden; Initialize rebuilds the
            // background and actors on the next activation.
            m_pBackground.renderer.enabled = false;
            m_pMouseCursor.renderer.enabled = false;
            RemoveStageActors();
            // An inactive GameObject gets no Update or FixedUpdate calls, so the state machine
            // stops until Initialize reactivates it.
            this.gameObject.SetActive(false);
            m_pBackground.renderer.enabled = false;
        }
        private void OnDestroy()
        {
        }
        /// <summary>
        /// Called when the mouse enters this object.
        /// </summary>
        private void OnMouseEnter()
        {
        }
        /// <summary>
        /// Called when the mouse exits this object.
        /// </summary>
        private void OnMouseExit()
        {
        }
        /// <summary>
        /// Called when the mouse goes down on this object.
        /// </summary>
        private void OnMouseDown() 
        {
        }
        /// <summary>
        /// Handles one press. A raycast from Input.mousePosition, reaching 100 units, acts on the
        /// hit object's tag; only when nothing is hit does it fall back to skipping a line without
        /// answers or to m_pCStage.OnClick at m_vecMousePosition, so stage actors are picked by
        /// coordinates, and a press over any collider never reaches them.
        /// </summary>
        private void HandleMouseDown()
        {
            //
            // ...acquire a reference to the level model...
            Ray pRay;
            Model.Domain.CLevel pCLevel = Model.Services.CServiceLocator.GetLevel();
            Model.Domain.CActor pCActor = null;
            //
            //  Leave immediately If we are in the MenuScreen...
            if (pCLevel.InMenu) { return; }
            //
            // ...cast a ray from the camera...
            pRay = tk2dCamera.Instance.camera.ScreenPointToRay(Input.mousePosition);
            //
            // ...determine the action to take...
            RaycastHit pRaycastHit;
            if (Physics.Raycast(pRay, out pRaycastHit, 100f))
            {
                switch (pRaycastHit.transform.tag)
                {
                    case "BackButton":
                        // Leaving is allowed from the normal, item-use and inventory states, and
                        // only when the stage's exit is unlocked; the buttons are hidden and
                        // InitializingOnExitCommands takes over on the next fixed step.
                        if (m_pStageStateEnum == StageStateEnum.WaitingForMouseInput)
                        {
                            if (!m_pCStage.ExitLocked)
                            {
                                m_pBackButton.renderer.enabled  = false;
                                m_pBackButton.collider.enabled  = false;
                                m_pInventoryButton.renderer.enabled   = false;
                                m_pInventoryButton.collider.enabled   = false;
                                Controller.Services.CGameManager.GetInputManager().ResetBackButton();
                                m_pStageStateEnum = StageStateEnum.InitializingOnExitCommands;
                            }
                        }
                        else if (m_pStageStateEnum == StageStateEnum.WaitingForUseMouseInput)
                        {
                            if (!m_pCStage.ExitLocked)
                            {
                                m_pBackButton.renderer.enabled = false;
                                m_pBackButton.collider.enabled = false;
                                m_pInventoryButton.renderer.enabled = false;
                                m_pInventoryButton.collider.enabled = false;
                                Controller.Services.CGameManager.GetInputManager().ResetBackButton();
                                m_pStageStateEnum = StageStateEnum.InitializingOnExitCommands;
                            }
                        }
                        else if (m_pStageStateEnum == StageStateEnum.WaitingForInventoryScreen)
                        {
                            if (!m_pCStage.ExitLocked)
                            {
                                m_pBackButton.renderer.enabled = false;
                                m_pBackButton.collider.enabled = false;
                                m_pInventoryButton.renderer.enabled = false;
                                m_pInventoryButton.collider.enabled = false;
                                Controller.Services.CGameManager.GetInputManager().ResetBackButton();
                                // Leaving from the inventory also destroys the item list and
                                // clears IsInventoryOpen, so no inventory stays open behind the
                                // exit.
                                DestroyInventoryItemList();
                                m_pCLevel.IsInventoryOpen = false;
                                m_pStageStateEnum = StageStateEnum.InitializingOnExitCommands;
                            }
                        }
                        break;
                    case "ButtonImage":
                        //
                        //  Get the TextButtonAI Script...
                        TextButtonAI pTextButtonAI = (TextButtonAI)pRaycastHit.transform.parent.gameObject.GetComponent(typeof(TextButtonAI));
                        if (pTextButtonAI.IsAnswer())
                        {
                            ProcessAnswer(pTextButtonAI.GetAnswer());
                        }
                        else if (pTextButtonAI.IsConversation())
                        {
                            ProcessConversation(pTextButtonAI.GetConversation());
                        }
                        else
                        {
                            Debug.Log("Error: Unknown Button Image Type...");
                            Debug.Break();
                        }
                        break;
                    case "InventorySlot":
                        // Picking a slot sets the level's SelectedItem, closes the list, puts the
                        // item's sprite on the mouse and swaps the inventory button for cancel;
                        // the state goes straight to WaitingForUseMouseInput rather than through
                        // the IsInventoryOpen check in FixedUpdate.
                        if (m_pStageStateEnum == StageStateEnum.WaitingForInventoryScreen)
                        {
                            Model.Domain.CItem pItem = null;
                            pItem = ((InventoryItemAI)pRaycastHit.transform.GetComponentInChildren(typeof(InventoryItemAI))).GetItem();
                            if (pItem == null)
                            {
                                Debug.Log("Error: Unable to Find Item...");
                                Debug.Break();
                            }
                            pCLevel.SelectedItem = pItem;
                            DestroyInventoryItemList();
                            m_pCLevel.IsInventoryOpen = false;
                            m_pMouseItem.spriteId = m_pMouseItem.GetSpriteIdByName(pItem.Actor.Image.FileName);
                            m_pMouseItem.renderer.enabled = true;
                            m_pInventoryButton.collider.enabled = false;
                            m_pInventoryButton.renderer.enabled = false;
                            m_pCancelButton.collider.enabled = true;
                            m_pCancelButton.renderer.enabled = true;
                            m_pStageStateEnum = StageStateEnum.WaitingForUseMouseInput;
                        }
                        break;
                    case "CancelButton":
                        // Cancel returns to plain pointing: the mouse item is hidden and the
                        // inventory button comes back.
                        m_pCancelButton.collider.enabled = false;
                        m_pCancelButton.renderer.enabled = false;
                        m_pMouseItem.renderer.enabled = false;
                        m_pInventoryButton.collider.enabled = true;
                        m_pInventoryButton.renderer.enabled = true;
                        m_pStageStateEnum = StageStateEnum.WaitingForMouseInput;
                        break;
                    case "CloseButton":
                        DestroyDialog();
                        m_pStageStateEnum = StageStateEnum.WaitingForMouseInput;
                        break;
                    case "InventoryButton":
                        // The button toggles: it opens the list only when the level holds at least
                        // one item, and a second click closes it again.
                        if (m_pStageStateEnum == StageStateEnum.WaitingForMouseInput)
                        {
                            if (m_pCLevel.ItemList.Count > 0)
                            {
                                SpawnInventoryItemList();
                                m_pCLevel.IsInventoryOpen = true;
                                m_pStageStateEnum = StageStateEnum.WaitingForInventoryScreen;
                            }
                        } 
                        else if (m_pStageStateEnum == StageStateEnum.WaitingForInventoryScreen)
                        {
                            DestroyInventoryItemList();
                            m_pCLevel.IsInventoryOpen = false;
                            m_pStageStateEnum = StageStateEnum.WaitingForMouseInput;
                        }
                        break;
                    default:
                        // Any other tagged collider is reported and the editor paused.
                        Debug.Log("Error: An unexpected Game Object Tagged with '" + pRaycastHit.transform.tag + "' has been Clicked...");
                        Debug.Break();
                        break;
                }
            }
            else if (m_pStageStateEnum == StageStateEnum.WaitingForAnswerInput || m_pStageStateEnum == StageStateEnum.ExecutingDialogLineCommands)
            {
                //
                // ...test for options...
                if (m_pCConversation.GetCurrentLine().AnswerList == null || m_pCConversation.GetCurrentLine().AnswerList.Count == 0)
                {
                    // A click that hits no collider ends a line with no answers: with m_pCAnswer
                    // null, ExecutingResponseCommands runs no answer commands and moves to the
                    // post-line commands.
                    m_pCAnswer      = null;
                    m_pStageStateEnum = StageStateEnum.ExecutingResponseCommands;
                }
            }
            else if ((m_pStageStateEnum == StageStateEnum.WaitingForMouseInput)  
                  || (m_pStageStateEnum == StageStateEnum.WaitingForUseMouseInput))
            {
                if (m_pStageStateEnum == StageStateEnum.WaitingForMouseInput)
                {
                    // A non-null actor from OnClick is looked up for conversations; a null result
                    // leaves the state as it is.
                    pCActor = m_pCStage.OnClick(m_vecMousePosition);
                    if(pCActor != null)
                    {
                        //
                        // ...test for conversation...
                        m_pCConversationList = pCLevel.FindConversationList(pCActor, false);
                        if (m_pCConversationList != null)
                        {
                            // A person with topics opens the topic list; any other actor with
                            // conversations starts the first one directly without a list; a null
                            // or empty list leaves the state unchanged.
                            if (pCActor.IsPerson && m_pCConversationList.Count > 0)
                            {
                                m_pBackButton.renderer.enabled = false;
                                m_pBackButton.collider.enabled = false;
                                m_pInventoryButton.renderer.enabled = false;
                                m_pInventoryButton.collider.enabled = false;
                                m_pStageStateEnum = StageStateEnum.CreateConversationList;
                            }
                            else if (m_pCConversationList.Count > 0)
                            {
                                m_pBackButton.renderer.enabled = false;
                                m_pBackButton.collider.enabled = false;
                                m_pInventoryButton.renderer.enabled = false;
                                m_pInventoryButton.collider.enabled = false;
                                m_pCConversation    = m_pCConversationList[0];
                                m_pStageStateEnum = StageStateEnum.ExecutingPreLineCommands;
                            }
                        }
                    } 
                }
                else if (m_pStageStateEnum == StageStateEnum.WaitingForUseMouseInput)
                {
                    Debug.Log("Info: Attempting to Use Item...");
                    pCActor = m_pCStage.OnClick(m_vecMousePosition);
                    if (pCActor != null)
                    {
                        //
                        // ...test for conversation...
                        Model.Domain.CConversation pCConversation = pCLevel.FindUseConversation(pCActor, pCLevel.SelectedItem.Actor, false);
                        // The use conversation pairs the clicked actor with the selected item's
                        // actor; if none exists the click does nothing and the item stays on the
                        // mouse.
                        if (pCConversation != null)
                        {
                            // The mouse item stays visible during the use conversation;
                            // AdvancingDialogue clears SelectedItem and hides it when the
                            // conversation ends, unless AutoExitEnabled sends it to the exit
                            // commands first.
                            m_pCConversation = pCConversation;
                            m_pBackButton.renderer.enabled = false;
                            m_pBackButton.collider.enabled = false;
                            m_pCancelButton.collider.enabled = false;
                            m_pCancelButton.renderer.enabled = false;
                            m_pStageStateEnum = StageStateEnum.ExecutingPreLineCommands;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Nothing in this component calls this method; its caller supplies all pointer input. The
        /// pointer is turned into a world point for the cursor, placed at z -60, then converted
        /// with CorrectScreenOrigin into the m_vecMousePosition that clicks and hovering use.
        /// </summary>
        public void HandleInput()
        {
            //
            // ...convert pixels to world point...
            m_vecMousePosition = tk2dCamera.Instance.camera.ScreenToWorldPoint(new Vector3(
                Input.mousePosition.x,
                Input.mousePosition.y,
                1.0f));
                //
            // ..set depth for world coordinates...
            m_vecMousePosition.z = -60.0f;
            //
            // ...update the mouse pointer to the new position...
            m_pMouseCursor.transform.position = m_vecMousePosition;
            //
            // ...convert to screen coordinates...
            m_vecMousePosition = Model.Services.CVectorUtility.CorrectScreenOrigin(m_vecMousePosition);
            //
            // ...diplay those coordinates...
            m_pMouseCoordinates.text = "Mouse: " + Mathf.Round(m_vecMousePosition.x).ToString() + ' ' + Mathf.Round(m_vecMousePosition.y).ToString();
            //
            // ...only want to test when there is a touch...
            if (Input.touches.Length > 0)
            {
                //
                // ...acquire all touches...
                foreach (Touch pTouch in Input.touches)
                {
                    // Every touch that begins this frame triggers one HandleMouseDown; that method
                    // uses Input.mousePosition and the cached m_vecMousePosition, not the touch's
                    // own position.
                    if (pTouch.phase == TouchPhase.Began)
                    {
                        //
                        // ...handle the mouse down...
                        HandleMouseDown();
                    }
                }
            }
            //
            // ...the Inventory button opens the inventory screen over this one, as the inventory
            // button does the slots; WaitingForInventoryScreen then takes its selected item...
            if (m_pStageStateEnum == StageStateEnum.WaitingForMouseInput
                && Controller.Services.CGameManager.GetInputManager().IsNewButton("Inventory")
                && m_pCLevel.ItemList.Count > 0)
            {
                // IsInventoryOpen is set before CInventoryState is added;
                // WaitingForInventoryScreen then waits in FixedUpdate until the flag is cleared,
                // and reads SelectedItem to choose between item use and plain pointing.
                m_pCLevel.IsInventoryOpen = true;
                m_pStageStateEnum = StageStateEnum.WaitingForInventoryScreen;
                Controller.Services.CGameManager.GetStateManager().AddState(typeof(Controller.States.CInventoryState));
            }
        }
        /// <summary>
        /// Processes the answer.
        /// </summary>
        /// <param name="pCAnswer">P c answer.</param>
        private void ProcessAnswer(Model.Domain.CAnswer pCAnswer)
        {
            //
            // ...close the dialog overlay, then goto ExecutingResponseCommands...
            DestroyDialog();
            // m_pCAnswer becomes the answer whose CommandList ExecutingResponseCommands will run.
            m_pCAnswer = pCAnswer;
            //
            // ...clear the status of the executed scripts...
            foreach (Model.Commands.CCommand pCCommand in pCAnswer.CommandList)
            {
                // Completion flags are cleared first, so commands left complete from an earlier
                // pick of this answer run again.
                pCCommand.SetComplete(false);
            }
            //
            // ...queue the next line or conversation...
            if (pCAnswer.NextLineOID > 0)
            {
                // A next line takes priority over a next conversation, and the other target is
                // queued as 0; with neither set, both are queued as 0.
                m_pCConversation.QueueNextLine(pCAnswer.NextLineOID);
                m_pCConversation.QueueNextConversation(0);
            }
            else if (pCAnswer.NextConversationOID > 0)
            {
                m_pCConversation.QueueNextLine(0);
                m_pCConversation.QueueNextConversation(pCAnswer.NextConversationOID);
            }
            else
            {
                m_pCConversation.QueueNextLine(0);
                m_pCConversation.QueueNextConversation(0);
            }
            //
            // ...go...
            m_pStageStateEnum = StageStateEnum.ExecutingResponseCommands;
        }
        /// <summary>
        /// Processes the conversation.
        /// </summary>
        /// <param name="pCConversation">P c conversation.</param>
        private void ProcessConversation(Model.Domain.CConversation pCConversation)
        {
            //
            // ...close the dialog overlay, then goto ExecutingPreLineCommands...
            DestroyDialog();
            // The chosen topic starts at its pre-line commands, from whatever line the
            // conversation currently holds; AdvancingDialogue resets it when it ends.
            m_pCConversation = pCConversation;
            m_pStageStateEnum = StageStateEnum.ExecutingPreLineCommands;
        }
        /// <summary>
        /// Sets the lights alpha (i.e. fade out the screen).
        /// </summary>
        /// <param name="fLightsAlpha">Light alpha odffset.</param>
        public void SetLightsAlpha(float fLightsAlpha)
        {

            //
            // ...update the offset...
            Color pColor = new Color(0f, 0f, 0f, fLightsAlpha);
            // The value is stored as well as applied, so GetLightsAlpha and the EnteringStage fade
            // carry on from it.
            m_fLightsAlphaOffset = fLightsAlpha;
            m_pFadeBackground.color = pColor;
        }
        public float GetLightsAlpha()
        {
            return m_fLightsAlphaOffset;
        }
        public void ChangeLocation(Model.Domain.CLocation pCLocation)
        {
            // The stage is switched before RemoveStageActors, which works from the scene's
            // children rather than from the stage, so the old actors are still found;
            // m_pStageStateEnum is left as it is.
            m_pCLocation = pCLocation;
            m_pCStage = pCLocation.GetActiveStage();
            RemoveStageActors();
            AddStageActors();
            BuildBackground();
        }
        public void ChangeStage(Model.Domain.CLocation pCLocation)
        {
            // Only acts when the given location is the one already shown, compared by OID; for any
            // other location the call does nothing.
            if (m_pCLocation.OID == pCLocation.OID)
            {
                RemoveStageActors();
                m_pCStage = pCLocation.GetActiveStage();
                AddStageActors();
                BuildBackground();
            }
        }
        public Model.Domain.CConversation GetActiveConversation()
        {
            return m_pCConversation;
        }
        public void EnableMessage(String sText)
        {
            // Uses the fixed LocationMessage text, which is separate from the messages
            // SpawnMessage creates; DisableMessage hides and empties it.
            m_pMessage.text = sText;
            m_pMessage.renderer.enabled = true;
        }
        public void DisableMessage()
        {
            m_pMessage.renderer.enabled = false;
            m_pMessage.text = string.Empty;
        }
        #endregion Private and Protected Member Methods...

        #region Overrided Update Methods...
        //
        // ~~ Overrided Update Methods ~~
        // MonoBehavior method called when Update() is called
        private void FixedUpdate()
        {
            //
            //  Leave immediately If we are in the MenuScreen or MiniGame...
            if (m_pCLevel.InMenu || m_pCLevel.IsMiniGameOpen) { return; }
            //
            // ...initialize...
            Boolean bComplete = true;
            //
            // ...handle stage change...
            if (m_pCLevel.InTrailer && m_pCLevel.AllowMusicToChange && Controller.Services.CGameManager.GetAudioManager().GetCurrentMusicAudioClipName() != m_pCStage.MusicName)
            {
                // This check runs on every fixed step: while in the trailer with music changes
                // allowed, a playing clip whose name differs from the stage's MusicName is
                // replaced by the stage music.
                Controller.Services.CGameManager.GetAudioManager().PlayMusic(m_pCStage.MusicName);
            }
            //
            // ...decide how to behave...
            switch (m_pStageStateEnum)
            {
                case StageStateEnum.EnteringStage:
                    //
                    //  Hack: Reset the map - the CMapState is out of Fixed Update Cycle...
                    m_vecMapSavePosition = tk2dCamera.Instance.camera.transform.position;
                    // The camera moves to x and y of 0 for the stage and keeps its z; LeavingStage
                    // restores m_vecMapSavePosition when exiting to the map.
                    tk2dCamera.Instance.camera.transform.position = new Vector3(0f, 0f, m_vecMapSavePosition.z);
                    //
                    // ...set state...
                    m_pCLevel.AllowMusicToChange = true;
                    //
                    // ...debug...
                    m_tsTest += TimeSpan.FromSeconds(Time.fixedDeltaTime);
                    //
                    // ...fade-out...
                    m_fLightsAlphaOffset -= 1f / 42f;
                    // Starting from 1 and stepping by 1/42, the alpha reaches 0 after 42 fixed
                    // steps, or 43 if float rounding leaves a trace above zero; that is about 0.84
                    // s at 0.02 s per step, and the clamp absorbs any overshoot.
                    if (m_fLightsAlphaOffset <= 0f)
                    {
                        m_fLightsAlphaOffset = 0f;
                        m_tsTest = TimeSpan.Zero;
                    }
                    Color pColor = new Color(0f, 0f, 0f, m_fLightsAlphaOffset);
                    m_pFadeBackground.color = pColor;
                    // The exact comparison holds because the clamp above sets exactly 0; the
                    // stage's own conversation is then looked up by StageType, and a null result
                    // is sent to WaitingForMouseInput by ExecutingPreLineCommands.
                    if (m_fLightsAlphaOffset == 0f)
                    {
                        //
                        // ...Get the new conversation...
                        m_pCConversation = m_pCLevel.FindConversation(m_pCStage.StageType, false);
                        m_pStageStateEnum = StageStateEnum.ExecutingPreLineCommands;
                    }
                    break;
                // Building, displaying and selecting the topic list take one fixed step each
                // before the wait; a button click then leaves WaitingForConversationInput through
                // ProcessConversation.
                case StageStateEnum.CreateConversationList:
                    BuildConversationList();
                    m_pStageStateEnum = StageStateEnum.DisplayConversation;
                    break;
                case StageStateEnum.DisplayConversation:
                    m_pStageStateEnum = StageStateEnum.SelectConversation;
                    break;
                case StageStateEnum.SelectConversation:
                    m_pStageStateEnum = StageStateEnum.WaitingForConversationInput;
                    break;
                case StageStateEnum.WaitingForConversationInput:
                    break;
                // Only the first incomplete pre-line command goes to m_pCScriptActions on each
                // step, along with the whole list; the line counts as done when all report
                // complete, at once outside the trailer, or when m_bAdvanceDialogue is set.
                case StageStateEnum.ExecutingPreLineCommands:
                    //
                    // ... test for m_pCConversation...
                    if (m_pCConversation != null)
                    {
                        //
                        // ...test for completion...
                        foreach (Model.Commands.CCommand pCCommand in m_pCConversation.GetCurrentLine().PreCommandList)
                        {
                            if (!pCCommand.IsComplete())
                            {
                                bComplete = false;
                                m_pCScriptActions.Update(m_pCConversation.GetCurrentLine().PreCommandList, this);
                                break;
                            }
                        }
                        //
                        // ...are we done?...
                        if (bComplete || !m_pCLevel.InTrailer || m_bAdvanceDialogue)
                        {
                            //
                            // ...clear the status of the executed scripts...
                            foreach (Model.Commands.CCommand pCCommand in m_pCConversation.GetCurrentLine().PreCommandList)
                            {
                                // Flags are cleared so that the same line runs its commands again
                                // the next time it is reached.
                                pCCommand.SetComplete(false);
                            }
                            //
                            // ...ok...
                            if (m_pCLevel.InTrailer)
                            {
                                if (!m_bAdvanceDialogue)
                                {
                                    //
                                    // ...test for silent flag...
                                    if (m_pCConversation.GetCurrentLine().Silent)
                                    {
                                        // A silent line shows no dialog box and goes straight to
                                        // ExecutingResponseCommands.
                                        m_pStageStateEnum = StageStateEnum.ExecutingResponseCommands;
                                    }
                                    else
                                    {
                                        m_pStageStateEnum = StageStateEnum.CreateDialogOverlay;
                                    }
                                }
                                else
                                {
                                    m_bAdvanceDialogue = false;
                                    m_pStageStateEnum = StageStateEnum.AdvancingDialogue;
                                }
                            }
                            else
                            {
                                // Outside the trailer no line is shown, and the screen heads for
                                // LeavingStage.
                                m_pStageStateEnum = StageStateEnum.LeavingStage;
                            }
                        }
                    }
                    else
                    {
                        //
                        // ...debug - this shouldn't happen...
                        m_pStageStateEnum = StageStateEnum.WaitingForMouseInput;
                    }
                    break;
                case StageStateEnum.CreateDialogOverlay:
                    // Building the overlay and starting its voice-over take separate steps;
                    // ExecutingDialogLineCommands then passes straight on to waiting for an
                    // answer.
                    BuildDialog();
                    m_pStageStateEnum = StageStateEnum.DisplayDialogOverlay;
                    break;
                case StageStateEnum.DisplayDialogOverlay:
                    //
                    // ...test for voice-over...
                    if (m_pCConversation.GetCurrentLine().VoiceOverFileName != string.Empty)
                    {
                        // VoiceOverVolume is a percentage, so 80 plays at 0.8; the clip name is
                        // looked up under VO/.
                        Controller.Services.CGameManager.GetAudioManager().PlayVoiceOver(
                            "VO/" + m_pCConversation.GetCurrentLine().VoiceOverFileName,
                            m_pCConversation.GetCurrentLine().VoiceOverVolume * 0.01f);
                    }
                    m_pStageStateEnum = StageStateEnum.ExecutingDialogLineCommands;
                    break;
                case StageStateEnum.ExecutingDialogLineCommands:
                    m_pStageStateEnum = StageStateEnum.WaitingForAnswerInput;
                    break;
                case StageStateEnum.WaitingForAnswerInput:
                    break;
                case StageStateEnum.ExecutingResponseCommands:
                    //
                    // ...do it right...
                    DestroyDialog();
                    // DestroyDialog and StopVoice run on every step of this state, not only on the
                    // first one.
                    Controller.Services.CGameManager.GetAudioManager().StopVoice();
                    //
                    // ...test for a selected answer...
                    if (m_pCAnswer != null)
                    {
                        //
                        // ...test for completion...
                        foreach (Model.Commands.CCommand pCCommand in m_pCAnswer.CommandList)
                        {
                            // As with the pre-line commands, one incomplete answer command is
                            // driven per step; this overload also receives that command itself.
                            if (!pCCommand.IsComplete())
                            {
                                bComplete = false;
                                m_pCScriptActions.Update(pCCommand, m_pCAnswer.CommandList, this);
                                break;
                            }
                        }
                        //
                        // ...are we done?...
                        if (bComplete || !m_pCLevel.InTrailer)
                        {
                            //
                            // ...clear the status of the executed scripts...
                            foreach (Model.Commands.CCommand pCCommand in m_pCAnswer.CommandList)
                            {
                                pCCommand.SetComplete(false);
                            }
                            //
                            // ...continue...
                            if (m_pCLevel.InTrailer)
                            {
                                m_pStageStateEnum = StageStateEnum.ExecutingPostLineCommands;
                            }
                            else
                            {
                                m_pStageStateEnum = StageStateEnum.LeavingStage;
                            }
                        }
                    }
                    else
                    {
                        // A skipped line with no answer runs no answer commands and moves straight
                        // to the post-line list.
                        m_pStageStateEnum = StageStateEnum.ExecutingPostLineCommands;
                    }
                    break;
                case StageStateEnum.ExecutingPostLineCommands:
                    //
                    // ...test for completion...
                    foreach (Model.Commands.CCommand pCCommand in m_pCConversation.GetCurrentLine().PostCommandList)
                    {
                        // Post-line commands are driven one at a time like the others; outside the
                        // trailer the list is dropped and the stage is left.
                        if (!pCCommand.IsComplete())
                        {
                            bComplete = false;
                            List<Model.Commands.CCommand> temp = m_pCConversation.GetCurrentLine().PostCommandList;
                            m_pCScriptActions.Update(pCCommand, temp, this);
                            break;
                        }
                    }
                    //
                    // ...are we done?...
                    if (bComplete || !m_pCLevel.InTrailer)
                    {
                        //
                        // ...clear the status of the executed scripts...
                        foreach (Model.Commands.CCommand pCCommand in m_pCConversation.GetCurrentLine().PostCommandList)
                        {
                            pCCommand.SetComplete(false);
                        }
                        //
                        // ...go...
                        if (m_pCLevel.InTrailer)
                        {
                            m_pStageStateEnum = StageStateEnum.AdvancingDialogue;
                        }
                        else
                        {
                            m_pStageStateEnum = StageStateEnum.LeavingStage;
                        }
                    }
                    break;
                case StageStateEnum.AdvancingDialogue:
                    //
                    // ...we have to wait here a bit for the audio player...
                    m_tsCommandDelay += TimeSpan.FromSeconds(Time.deltaTime);
                    // Inside FixedUpdate, Time.deltaTime equals the fixed step, so with 0.02 s
                    // steps the wait ends on the 16th step, at 320 ms, because 300 ms is not
                    // greater than itself.
                    if (m_tsCommandDelay > TimeSpan.FromMilliseconds(300))
                    {
                        // The order of choice is a next line (or an active override with a
                        // target), then a jump to another conversation, then the
                        // end-of-conversation cases.
                        m_tsCommandDelay = TimeSpan.Zero;
                        //
                        // ...make sure we have a value for m_pCConversation...
                        if (m_pCConversation.GetCurrentLine().NextLineOID > 0 || (m_pCConversation.GetCurrentLine().CommandOverrideNextLineOID > 0 && m_pCConversation.GetCurrentLine().CommandOverride))
                        {
                            //
                            // ...continue with next m_pStageStateEnum...
                            m_pCConversation.NextLine();
                            m_pStageStateEnum = StageStateEnum.ExecutingPreLineCommands;
                        }
                        else if (m_pCConversation.GetCurrentLine().NextConversationOID > 0)
                        {
                            //
                            // ...jump to an entirely new conversation...
                            Int32 iNextConversationOID = m_pCConversation.GetCurrentLine().NextConversationOID;
                            // The current conversation is reset before the level's conversation
                            // with that OID replaces it.
                            m_pCConversation.Reset();
                            m_pCConversation = m_pCLevel.GetConversation(iNextConversationOID);
                            m_pStageStateEnum = StageStateEnum.ExecutingPreLineCommands;
                        }
                        else
                        {
                            // The ending cases in order: AutoExitEnabled runs the exit commands, a
                            // held item is dropped and pointing resumes, LeaveConversationEnabled
                            // just resumes pointing, and otherwise a person with topics gets the
                            // topic list again.
                            if (m_pCConversation.AutoExitEnabled)
                            {
                                m_pStageStateEnum = StageStateEnum.InitializingOnExitCommands;
                            }
                            else if (m_pCLevel.SelectedItem != null)
                            {
                                m_pCLevel.SelectedItem = null;
                                m_pMouseItem.renderer.enabled = false;
                                m_pStageStateEnum = StageStateEnum.WaitingForMouseInput;
                            }
                            else if (m_pCConversation.LeaveConversationEnabled)
                            {
                                m_pStageStateEnum = StageStateEnum.WaitingForMouseInput;
                            }
                            else
                            {
                                // The conversation's Actor is read here, before the Reset and the
                                // null below.
                                m_pCConversationList = m_pCLevel.FindConversationList(m_pCConversation.Actor, false);
                                if (m_pCConversationList != null && m_pCConversationList.Count > 0 && m_pCConversation.Actor != null && m_pCConversation.Actor.IsPerson)
                                {
                                    m_pStageStateEnum = StageStateEnum.CreateConversationList;
                                }
                                else
                                {
                                    m_pStageStateEnum = StageStateEnum.WaitingForMouseInput;
                                }
                            }
                            // The finished conversation is reset and dropped in every ending case,
                            // including the auto exit.
                            m_pCConversation.Reset();
                            m_pCConversation = null;
                        }
                    }
                    break;
                case StageStateEnum.WaitingForMouseInput:
                    // This runs on every fixed step while waiting, so buttons hidden by earlier
                    // states come back here; the back button returns only when the stage's exit is
                    // unlocked.
                    if (!m_pCStage.ExitLocked)
                    {
                        m_pBackButton.renderer.enabled = true;
                        m_pBackButton.collider.enabled = true;
                    }
                    // The inventory button comes back with it; starting a conversation hides both.
                    m_pInventoryButton.renderer.enabled = true;
                    m_pInventoryButton.collider.enabled = true;
                    // OnHover at the cached pointer turns the cursor yellow over a target and
                    // white elsewhere.
                    if (m_pCStage.OnHover(m_vecMousePosition))
                    {
                        m_pMouseCursor.color = Color.yellow;
                    }
                    else
                    {
                        m_pMouseCursor.color = Color.white;
                    }
                    break;
                // Waits for IsInventoryOpen to be cleared by the inventory side; an item chosen
                // there leads to item use, otherwise pointing resumes.
                case StageStateEnum.WaitingForInventoryScreen:
                    //
                    // ...check to see if we should go inot UseItemOverlay...
                    if (!m_pCLevel.IsInventoryOpen)
                    {
                        //
                        // ...test for a selected item...
                        if (m_pCLevel.SelectedItem != null)
                        {
                            m_pMouseItem.spriteId = m_pMouseItem.GetSpriteIdByName(m_pCLevel.SelectedItem.Actor.Image.FileName);
                            m_pMouseItem.renderer.enabled = true;
                            m_pStageStateEnum = StageStateEnum.WaitingForUseMouseInput;
                        }
                        else
                        {
                            m_pStageStateEnum = StageStateEnum.WaitingForMouseInput;
                        }
                    }
                    break;
                case StageStateEnum.WaitingForUseMouseInput:
                    //
                    // ...mouse cursor...
                    if (m_pCStage.OnHover(m_vecMousePosition))
                    {
                        m_pMouseCursor.color = Color.green;
                    }
                    else
                    {
                        m_pMouseCursor.color = Color.white;
                    }
                    //
                    // ...do we have anything to use it on...
                    Model.Domain.CActor pCActor = m_pCStage.OnClick(m_vecMousePosition);
                    // The hover color is replaced within the same step: the cursor ends up green
                    // only when OnClick at the pointer gives an actor with a use conversation for
                    // the selected item, and white otherwise.
                    m_pMouseCursor.color = Color.white;
                    if (pCActor != null)
                    {
                        //
                        // ...test for conversation...
                        Model.Domain.CConversation pCConversation = m_pCLevel.FindUseConversation(pCActor, m_pCLevel.SelectedItem.Actor, false);
                        if (pCConversation != null)
                        {
                            m_pMouseCursor.color = Color.green;
                        }
                    }
                    break;
                case StageStateEnum.InitializingOnExitCommands:
                    // The stage's exit list is taken by reference and the stage is remembered, so
                    // LeavingStage still knows which stage was exited.
                    m_pCOnExitCommandList = m_pCStage.ScriptCommandList;
                    m_pCExitFromStage = m_pCStage;
                    m_pStageStateEnum = StageStateEnum.ExecutingOnExitCommands;
                    break;
                case StageStateEnum.ExecutingOnExitCommands:
                    bComplete = true;
                    //
                    // ...test for completion...
                    foreach (Model.Commands.CCommand pCCommand in m_pCOnExitCommandList)
                    {
                        // One incomplete exit command is driven per step; outside the trailer the
                        // list is dropped and the stage is left at once.
                        if (!pCCommand.IsComplete())
                        {
                            bComplete = false;
                            m_pCScriptActions.Update(pCCommand, m_pCOnExitCommandList, this);
                            break;
                        }
                    }
                    //
                    // ...are we done?...
                    if (bComplete || !m_pCLevel.InTrailer)
                    {
                        //
                        // ...clear the status of the executed scripts...
                        foreach (Model.Commands.CCommand pCCommand in m_pCOnExitCommandList)
                        {
                            pCCommand.SetComplete(false);
                        }
                        //
                        // ...go - always go to LeavingStage here exept when wanting to enter gameplay from the TrailerSleeping...
                        m_pStageStateEnum = StageStateEnum.LeavingStage;
                    }
                    break;
                case StageStateEnum.LeavingStage:
                    // Leaving to the map restores the saved camera, clears InTrailer and switches
                    // the state manager to CMapState; otherwise the current stage's own
                    // conversation is looked up again and played from its pre-line commands.
                    if (m_pCExitFromStage.ExitToMap)
                    {
                        //
                        // ...restore the map...
                        tk2dCamera.Instance.camera.transform.position = m_vecMapSavePosition;
                        //
                        // ...mark level...
                        m_pCLevel.InTrailer = false;
                        //
                        // ...get the next state...
                        Controller.Services.CGameManager.GetStateManager().SetState(typeof(Controller.States.CMapState));
                    }
                    else
                    {
                        m_pCConversation = m_pCLevel.FindConversation(m_pCStage.StageType, false);
                        m_pStageStateEnum = StageStateEnum.ExecutingPreLineCommands;
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Overrided Updatemethod 
        /// It Draws the objects in the game..
        /// </summary>
        void Update()
        {
            // Draw runs on every rendered frame, apart from the fixed-step state machine.
            Draw();
        }
        #endregion Overrided Update Methods...


        #region Public Member Methods Called by Update()...
        /// <summary>
        /// Public Draw Method 
        /// This method is called by the Update method
        /// This is also called by outside objects 
        /// Shows the mouse cursor while waiting for mouse input
        /// </summary>
        public void Draw()
        {
            //
            // ...if it is time...
            if (m_pStageStateEnum == StageStateEnum.WaitingForMouseInput || m_pStageStateEnum == StageStateEnum.WaitingForUseMouseInput)
            {
                // Cursor visibility is worked out again each frame from the state alone.
                m_pMouseCursor.renderer.enabled = true;
            }
            else
            {
                m_pMouseCursor.renderer.enabled = false;
            }
        }
        #endregion Public Member Methods Called by Update()...

    }
}
