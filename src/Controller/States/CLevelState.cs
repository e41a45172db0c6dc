/*
 * Builds the level model for a new game and brings up the map scene. OnActivate clears the
 * registry, requests the map scene, deserializes the level XML from Resources, has the model
 * factory build a CLevel, and registers it and a CMiniGame with the service locator. When
 * m_bCheckFiles is set, it then runs asset checks that log and pause the editor on missing files,
 * or log files nothing uses. After the scene with build index 2 loads and a level is registered,
 * OnLevelWasLoaded checks the screen objects, starts the map music and switches to CMapState.
 */
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using VELRALIX.TrailerParkKingEp2.Controller.Services;
using VELRALIX.TrailerParkKingEp2.Model.Commands;
using VELRALIX.TrailerParkKingEp2.Model.Domain;
using VELRALIX.TrailerParkKingEp2.Model.Factory;
using VELRALIX.TrailerParkKingEp2.Model.Services;
using VELRALIX.TrailerParkKingEp2.Model.Xml;
using UnityEngine;

namespace VELRALIX.TrailerParkKingEp2.Controller.States
{
    public class CLevelState : IGameState
    {
        /// <summary>
        /// Gates the whole verification pass at the end of OnActivate; while false, none of the
        /// Verify or CheckForExtra methods run.
        /// </summary>
        private bool m_bCheckFiles = false;
        /// <summary>
        /// Level model built in OnActivate and read by every check method, so the checks must not
        /// run before OnActivate has set, initialized and positioned it.
        /// </summary>
        private CLevel m_pCLevel = null;
        /// <summary>
        /// Level number handed to PositionLevel. Starts at 1 and keeps the last value given to
        /// OnActivate(int) when OnActivate() is later called on its own.
        /// </summary>
        private int m_iSelectedLevel = 1;

        /// <summary>
        /// Collection asset names scanned by CheckForExtraSprites, each loaded as "Collections/"
        /// plus the name. VerifyActorFiles builds the same kind of path from a sprite sheet enum
        /// name plus " Collection", so an enum value named Girls would load "Collections/Girls
        /// Collection".
        /// </summary>
        private string[] m_sSpriteCollectionArray = new string[] {
            "Exterior Collection",
            "Furniture Collection",
            "Girls Collection",
            "Items Collection",
            "Rednecks Collection"
        };

        public CLevelState()
        {
        }

        private void Start()
        {
        }

        #region IGameState

        // Perform a "Start Over"
        public override void OnActivate(int iParam)
        {
            // Stored before the reload so PositionLevel below uses this value.
            m_iSelectedLevel = iParam;

            OnActivate();
        }

        // Perform a "Start Over"
        public override void OnActivate()
        {
            // Clear the Registry Manager
            CGameManager.GetRegistryManager().Clear();

            // Load The MapScene (This will load MapScreen and MapInterfaceScreen)
            Application.LoadLevel("MapScene");

            // Load the Level Data Xml File
            TextAsset pTextAssetXml = (TextAsset)Resources.Load("Xml/Unity.TPK.Ep.2.Free.Editor.Data");
            // The asset's text is parsed from memory through a StringReader rather than from a
            // file path.
            StringReader pStringReader = new StringReader(pTextAssetXml.text);
            XmlTextReader pXmlTextReader = new XmlTextReader(pStringReader);
            // The deserializer expects the document's root element to be named CLevelXml; a
            // different root makes Deserialize throw.
            XmlRootAttribute pXmlRootAttribute = new XmlRootAttribute();
            pXmlRootAttribute.ElementName = "CLevelXml";
            pXmlRootAttribute.IsNullable = true;
            XmlSerializer pXmlSerializer = new XmlSerializer(typeof(CLevelXml), pXmlRootAttribute);
            object pObjXmlLevel = pXmlSerializer.Deserialize(pXmlTextReader);
            CLevelXml pCLevelXml = (CLevelXml)pObjXmlLevel;
            // The reader is closed once the object graph is built; nothing below reads the XML
            // again.
            pXmlTextReader.Close();
            Debug.Log("Info: Unity Loaded " + pCLevelXml.m_pCImageXmlList.Count.ToString() + " Image Nodes...");

            // Massage the Xml to data we can work with
            pCLevelXml.Initialize();

            // Load the Level Information (Basically creates Level infrastructure)
            m_pCLevel = CModelFactory.GetInstance().LoadLevel(pCLevelXml, 3);
            // The level is initialized before it is registered and before actors are positioned.
            // OnLevelWasLoaded only proceeds once this registration has happened.
            m_pCLevel.Initialize();

            // We are officially registering the Level Model with the Service Locator
            CServiceLocator.Register(m_pCLevel);

            // Position Actors within a Stage
            m_pCLevel.PositionLevel(m_iSelectedLevel);

            // A new CMiniGame is made on each activation and registered the same way as the level.
            CMiniGame pCMiniGame = new CMiniGame();
            pCMiniGame.Initialize();

            // We are officially registering the CMiniGame Model with the Service Locator
            CServiceLocator.Register(pCMiniGame);

            // The checks run after the level is registered and positioned because they walk
            // m_pCLevel. Verify methods log and call Debug.Break on a missing asset; CheckForExtra
            // methods only log names that no level data refers to.
            if (m_bCheckFiles == true)
            {
                Debug.Log("Info: Verifying Files...");

                // Check Sound Files
                VerifySoundFiles();

                // Check Music Files
                VerifyMusicFiles();

                // Check for Sprites (Rendered 2D Assets)
                VerifyActorFiles();

                // Check for Voice files needed.
                VerifyVoiceFiles();

                Debug.Log("Info: Checking for Extra (not requried) Files...");

                // Check for Backgrounds
                CheckForExtraBackgrounds();

                // Checking for VoiceOver Files
                CheckForExtraVoiceOverFiles();

                // Check Music Files
                CheckForExtraMusicFiles();

                // Check Sound Files
                CheckForExtraSoundFiles();

                // Check for Sprites (Rendered 2D Assets)
                CheckForExtraSprites();
            }
        }

        /// <summary>
        /// Checks, for every actor of every stage in every location of every map, that its image
        /// exists as a sprite in the collection named by its sprite sheet enum. The collection is
        /// loaded once per actor. A failure logs the stage, file name and collection, pauses the
        /// editor, and the walk continues.
        /// </summary>
        private void VerifyActorFiles()
        {
            // Check for Sprites (Rendered 2D Assets)
            foreach (CMap pCMap in m_pCLevel.MapList)
            {
                foreach (CLocation pCLocation in pCMap.LocationList)
                {
                    foreach (CStage pCStage in pCLocation.StageList)
                    {
                        foreach (CActor pCActor in pCStage.ActorList)
                        {
                            // Attempt to Find THe Collection
                            tk2dSpriteCollectionData pCollection = Resources.Load("Collections/" + pCActor.Image.m_pSpriteSheetEnum.ToString() + " Collection", typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData;
                            // The sprite name is looked up with -1 as the fallback id, so -1 means
                            // the sprite is missing. A collection that fails to load is reported
                            // the same way.
                            if (pCollection == null || pCollection.GetSpriteIdByName(pCActor.Image.FileName, -1) == -1)
                            {
                                Debug.Log("Error: Unable to Find Actor for Stage = " + pCStage.Name + " with Filename = " + pCActor.Image.FileName + " in Collectoin Named " + pCActor.Image.m_pSpriteSheetEnum.ToString() + " Collection...");
                                Debug.Break();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For every conversation line that names a voice-over file, loads it from Resources under
        /// "VO/". Resources.Load gives null when no clip is found, which logs the name and pauses
        /// the editor. Lines with an empty file name are skipped.
        /// </summary>
        private void VerifyVoiceFiles()
        {
            // Verify Voice Over File Names
            foreach (CConversation pCConversation in m_pCLevel.ConversationList)
            {
                // For Each Line....
                //  If there is a VoiceOver File Name...
                //      Then we are going to check that the VoiceOver File can be loaded
                foreach (CLine pCLine in pCConversation.LineList)
                {
                    if (pCLine.VoiceOverFileName != string.Empty)
                    {
                        AudioClip pAudioClip = Resources.Load("VO/" + pCLine.VoiceOverFileName, typeof(AudioClip)) as AudioClip;
                        if (pAudioClip == null)
                        {
                            Debug.Log("Error: Unable to Find Voice File = " + pCLine.VoiceOverFileName + "...");
                            Debug.Break();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks every PlaySound and PlayOverlaySound command in the script list and in each
        /// line's pre and post lists with VerifySound. Only Param1 up to the first comma is the
        /// sound name: "Door,2" splits into "Door" and "2" and "Door" is checked. With no comma,
        /// the whole string is checked. Param1 must not be null for these actions, since Split is
        /// called on it.
        /// </summary>
        private void VerifySoundFiles()
        {
            // Shared by all three loops; each split overwrites it.
            string[] sParam1Split = null;

            // Script Commands
            foreach (CCommand pCCommand in m_pCLevel.ScriptCommandList)
            {
                if ((pCCommand.Action == Enumerations.ActionType.PlaySound) ||
                   (pCCommand.Action == Enumerations.ActionType.PlayOverlaySound))
                {
                    // Parameter 1 Splitting
                    sParam1Split = pCCommand.Param1.Split(',');
                    if (CGameManager.GetAudioManager().VerifySound(sParam1Split[0]) == false)
                    {
                        Debug.Log("Error: Missing Sound File = " + sParam1Split[0]);
                        Debug.Break();
                    }
                }
            }

            // Noncommand Oriented (Phase 1)
            foreach (CConversation pCConversation in m_pCLevel.ConversationList)
            {
                foreach (CLine pCLine in pCConversation.LineList)
                {
                    // Checking Pre Commands
                    foreach (CCommand pCCommand in pCLine.PreCommandList)
                    {
                        if ((pCCommand.Action == Enumerations.ActionType.PlaySound) ||
                           (pCCommand.Action == Enumerations.ActionType.PlayOverlaySound))
                        {
                            // Parameter 1 Splitting
                            sParam1Split = pCCommand.Param1.Split(',');
                            if (CGameManager.GetAudioManager().VerifySound(sParam1Split[0]) == false)
                            {
                                Debug.Log("Error: Missing Sound File = " + sParam1Split[0]);
                                Debug.Break();
                            }
                        }
                    }

                    // Checking Post Commands
                    foreach (CCommand pCCommand in pCLine.PostCommandList)
                    {
                        if ((pCCommand.Action == Enumerations.ActionType.PlaySound) ||
                           (pCCommand.Action == Enumerations.ActionType.PlayOverlaySound))
                        {
                            // Parameter 1 Splitting
                            sParam1Split = pCCommand.Param1.Split(',');
                            if (CGameManager.GetAudioManager().VerifySound(sParam1Split[0]) == false)
                            {
                                Debug.Log("Error: Missing Sound File = " + sParam1Split[0]);
                                Debug.Break();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks each stage's MusicName with VerifyMusic. It then checks every PlayMusic command
        /// in the script list and in each line's pre and post lists, splitting Param1 at its first
        /// comma as VerifySoundFiles does. Each miss logs and pauses, and the scan carries on.
        /// </summary>
        private void VerifyMusicFiles()
        {
            // Check Stage Music
            foreach (CMap pCMap in m_pCLevel.MapList)
            {
                foreach (CLocation pCLocation in pCMap.LocationList)
                {
                    foreach (CStage pCStage in pCLocation.StageList)
                    {
                        // No stage is skipped here, unlike voice lines that have no file name.
                        if (CGameManager.GetAudioManager().VerifyMusic(pCStage.MusicName) == false)
                        {
                            Debug.Log("Error: Missing Music File = " + pCStage.MusicName);
                            Debug.Break();
                        }
                    }
                }
            }

            string[] sParam1Split = null;

            // Check Script Commands
            foreach (CCommand pCCommand in m_pCLevel.ScriptCommandList)
            {
                if (pCCommand.Action == Enumerations.ActionType.PlayMusic)
                {
                    // Parameter 1 Splitting
                    sParam1Split = pCCommand.Param1.Split(',');
                    if (CGameManager.GetAudioManager().VerifyMusic(sParam1Split[0]) == false)
                    {
                        Debug.Log("Error: Missing Music File = " + sParam1Split[0]);
                        Debug.Break();
                    }
                }
            }

            // Noncommand Oriented (Phase 1)
            foreach (CConversation pCConversation in m_pCLevel.ConversationList)
            {
                // Check for Lines
                foreach (CLine pCLine in pCConversation.LineList)
                {
                    // Pre Commands
                    foreach (CCommand pCCommand in pCLine.PreCommandList)
                    {
                        if (pCCommand.Action == Enumerations.ActionType.PlayMusic)
                        {
                            // Parameter 1 Splitting
                            sParam1Split = pCCommand.Param1.Split(',');
                            if (CGameManager.GetAudioManager().VerifyMusic(sParam1Split[0]) == false)
                            {
                                Debug.Log("Error: Missing Music File = " + sParam1Split[0]);
                                Debug.Break();
                            }
                        }
                    }

                    // Post Commands
                    foreach (CCommand pCCommand in pCLine.PostCommandList)
                    {
                        if (pCCommand.Action == Enumerations.ActionType.PlayMusic)
                        {
                            // Parameter 1 Splitting
                            sParam1Split = pCCommand.Param1.Split(',');
                            if (CGameManager.GetAudioManager().VerifyMusic(sParam1Split[0]) == false)
                            {
                                Debug.Log("Error: Missing Music File = " + sParam1Split[0]);
                                Debug.Break();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lists every asset under the Backgrounds resource path and logs, as Info, each one whose
        /// name matches no stage's StageType name. The comparison is exact and case-sensitive.
        /// </summary>
        private void CheckForExtraBackgrounds()
        {
            bool bFound;
            Object[] pObjectArray = Resources.LoadAll("Backgrounds", typeof(Object));
            foreach (Object pObject in pObjectArray)
            {
                bFound = false;
                foreach (CMap pCMap in m_pCLevel.MapList)
                {
                    foreach (CLocation pCLocation in pCMap.LocationList)
                    {
                        foreach (CStage pCStage in pCLocation.StageList)
                        {
                            if (pCStage.StageType.ToString() == pObject.name)
                            {
                                bFound = true;
                                // break leaves only the stage loop. The location and map loops
                                // keep running, but nothing resets bFound, so the result is the
                                // same.
                                break;
                            }
                        }
                    }
                }

                if (bFound == false)
                {
                    Debug.Log("Info: Resource Background Name = " + pObject.name);
                }
            }

        }

        /// <summary>
        /// Same scan for assets under VO, but both names go through ToUpper first, so "Intro01" and
        /// "INTRO01" count as a match.
        /// </summary>
        private void CheckForExtraVoiceOverFiles()
        {
            bool bFound;
            Object[] pObjectArray = Resources.LoadAll("VO", typeof(Object));
            foreach (Object pObject in pObjectArray)
            {
                bFound = false;
                foreach (CConversation pCConversation in m_pCLevel.ConversationList)
                {
                    foreach (CLine pCLine in pCConversation.LineList)
                    {
                        if (pCLine.VoiceOverFileName.ToUpper() == pObject.name.ToUpper())
                        {
                            bFound = true;
                            break;
                        }
                    }
                }

                if (bFound == false)
                {
                    Debug.Log("Info: Resource Voice Over Name = " + pObject.name);
                }
            }
        }

        /// <summary>
        /// Compares the audio manager's music clip array against stage MusicName values with an
        /// exact match. A clip named only by a PlayMusic command counts as unused here and is
        /// logged.
        /// </summary>
        private void CheckForExtraMusicFiles()
        {
            bool bFound;
            Object[] pObjectArray = CGameManager.GetAudioManager().m_pMusicAudioClipArray;
            foreach (Object pObject in pObjectArray)
            {
                bFound = false;
                foreach (CMap pCMap in m_pCLevel.MapList)
                {
                    foreach (CLocation pCLocation in pCMap.LocationList)
                    {
                        foreach (CStage pCStage in pCLocation.StageList)
                        {
                            if (pCStage.MusicName == pObject.name)
                            {
                                bFound = true;
                                break;
                            }
                        }
                    }
                }

                if (bFound == false)
                {
                    Debug.Log("Info: Resource Music Name = " + pObject.name);
                }
            }
        }

        /// <summary>
        /// For each collection in m_sSpriteCollectionArray, logs every valid sprite definition
        /// whose name is no actor's image FileName. A collection that fails to load logs an error
        /// and pauses the editor, and its sprites are not scanned. Definitions whose Valid flag is
        /// false are skipped.
        /// </summary>
        private void CheckForExtraSprites()
        {
            bool bFound;
            foreach (string sSpriteCollection in m_sSpriteCollectionArray)
            {
                // Attempt to Find Collection
                tk2dSpriteCollectionData pCollection = Resources.Load("Collections/" + sSpriteCollection, typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData;
                if (pCollection == null)
                {
                    Debug.Log("Error: Unable to Find the Collection named " + sSpriteCollection + "...");
                    Debug.Break();
                }
                else
                {
                    foreach (tk2dSpriteDefinition pDefinition in pCollection.spriteDefinitions)
                    {
                        if (pDefinition.Valid == true)
                        {
                            bFound = false;
                            foreach (CMap pCMap in m_pCLevel.MapList)
                            {
                                foreach (CLocation pCLocation in pCMap.LocationList)
                                {
                                    foreach (CStage pCStage in pCLocation.StageList)
                                    {
                                        foreach (CActor pCActor in pCStage.ActorList)
                                        {
                                            if (pCActor.Image.FileName == pDefinition.name)
                                            {
                                                bFound = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            if (bFound == false)
                            {
                                Debug.Log("Info: Resource Sprite Not Needed Name = " + pDefinition.name);
                            }
                        }
                    } // Loop for SpriteDefinition Collection
                }
            } // Loop for each Collection
        }

        private void CheckForExtraSoundFiles()
        {
        }

        // Nothing Special
        public override void OnDeactivate() { }
        public override void OnResume() { }
        public override void OnPause() { }
        public override void OnUpdate() { }

        /// <summary>
        /// Unity calls this after a scene loads, passing the scene's build index. The body after
        /// the first yield runs only when the iterator is advanced again.
        /// </summary>
        private IEnumerator OnLevelWasLoaded(int iLevel)
        {
            yield return true;   // Because this is an IEnumerator we have to do a yield return

            // Does nothing until OnActivate has registered a level.
            if (CServiceLocator.GetLevel() != null)
            {
                // Only the scene with build index 2 leads on to the map.
                if (iLevel == 2)
                {
                    // 1.0 Check for Some Minimal Game Objects
                    if ((CGameManager.GetRegistryManager().Find("LocationScreen") == null) ||
                        (CGameManager.GetRegistryManager().Find("MapScreen") == null) ||
                        (CGameManager.GetRegistryManager().Find("MapInterfaceScreen") == null) ||
                        (CGameManager.GetRegistryManager().Find("PauseMenuScreen") == null))
                    {
                        // A missing screen pauses the editor but does not stop the music or the
                        // state change below. CMapState then looks these screens up by name.
                        Debug.Log("ERROR: Required GameObject Screen has NOT been loaded...");
                        Debug.Break();
                    }

                    // 2.0 Start Ambient Music
                    CGameManager.GetAudioManager().PlayMusic("TPK.2-Map.Music");

                    // 3.0 Change to Map Screen
                    CGameManager.GetStateManager().SetState(typeof(CMapState));
                }
            }
        }
        #endregion
    }
}
