/*
 * Drives the inventory screen. OnActivate resets the fields, finds the panel, highlight and item
 * sprites by scene object name, and draws. Each OnUpdate then reads input, advances the input
 * timer, finishes a pending combine and redraws while the level's inventory flag is set. Input
 * switches on m_pInventoryEnum: SelectItem moves a 1-based cursor and picks, combines or views an
 * item; CombineItems marks more parts of one combine group; ViewItem waits for Use or Back. A
 * finished combine replaces the marked items with one new item holding the group's result actor.
 */
using VELRALIX.TrailerParkKingEp2.Controller.Services;
using VELRALIX.TrailerParkKingEp2.Model.Domain;
using VELRALIX.TrailerParkKingEp2.Model.Services;
using System;
using UnityEngine;

namespace VELRALIX.TrailerParkKingEp2.Controller.States
{
    public class CInventoryState : IGameState
    {
        tk2dSprite m_ptk2dInventoryPanelSprite = null;
        tk2dSprite m_ptk2dItemUseHighlight = null;
        tk2dSprite[] m_ptk2dItemCombineHighlightSpriteArray = null;
        /// <summary>
        /// OnActivate fills only the first min(item count, 8) slots; the rest stay null, which is
        /// why OnDeactivate and Draw check for null.
        /// </summary>
        tk2dSprite[] m_ptk2dItemSpriteArray = null;

        /// <summary>
        /// A 1-based cursor into the level's ItemList; every use as an index subtracts one.
        /// </summary>
        int m_iSelectedItem = 0;
        /// <summary>
        /// Time since the last arrow-key move. Arrow keys are ignored until it reaches 150 ms.
        /// </summary>
        TimeSpan m_tsInputDelay = TimeSpan.Zero;
        InventoryEnum m_pInventoryEnum = InventoryEnum.SelectItem;
        /// <summary>
        /// Result actor of the current combine group. The map scan sets it on the first Combine
        /// press, and the built item takes this actor.
        /// </summary>
        CActor m_pCCombineResultActor = null;
        CLevel m_pCLevel = null;
        /// <summary>
        /// Null when the first marked item's actor has no group. With null, Combine presses in
        /// CombineItems do nothing and only Back leaves that mode.
        /// </summary>
        int? m_iCombineGroup = null;
        /// <summary>
        /// Further parts still to be marked. Building starts when a mark brings this to zero.
        /// </summary>
        int m_iItemsRequiredToCombine = 0;

        // Use this for initialization
        void Start()
        {
        }

        /// <summary>
        /// The parameter is ignored; both overloads set up the screen the same way.
        /// </summary>
        public override void OnActivate(int iParam)
        {
            OnActivate();
        }


        public override void OnActivate()
        {
            // Every activation starts on the first item in SelectItem mode with no combine group
            // or result actor.
            m_iSelectedItem = 1;
            m_tsInputDelay = TimeSpan.Zero;
            m_pInventoryEnum = InventoryEnum.SelectItem;
            m_pCCombineResultActor = null;
            m_pCLevel = CServiceLocator.GetLevel();
            m_iCombineGroup = null;
            m_iItemsRequiredToCombine = 0;

            // CInventoryPanel
            m_ptk2dInventoryPanelSprite = (tk2dSprite)GameObject.Find("InventoryPanel").GetComponent(typeof(tk2dSprite));
            if (m_ptk2dInventoryPanelSprite == null)
            {
                throw new Exception("*** Error: m_ptk2dInventoryPanelSprite == null");
            }

            // ItemUseHighlight
            m_ptk2dItemUseHighlight = (tk2dSprite)GameObject.Find("ItemUseHighlight").GetComponent(typeof(tk2dSprite));
            if (m_ptk2dItemUseHighlight == null)
            {
                throw new Exception("*** Error: m_ptk2dItemUseHighlight == null");
            }

            // ItemCombineHighlightArray
            m_ptk2dItemCombineHighlightSpriteArray = new tk2dSprite[8];
            for (int i = 0; i < 8; i++)
            {
                m_ptk2dItemCombineHighlightSpriteArray[i] = (tk2dSprite)GameObject.Find("ItemCombineHighlight" + (i + 1).ToString()).GetComponent(typeof(tk2dSprite));
                if (m_ptk2dItemCombineHighlightSpriteArray[i] == null)
                {
                    throw new Exception("*** Error: m_ptk2dItemCombineHighlightSpriteArray[" + i + "] == null");
                }
            }

            // ItemSpriteArray
            int iCount = 0;
            m_ptk2dItemSpriteArray = new tk2dSprite[8];
            foreach (CItem pCItem in m_pCLevel.ItemList)
            {
                // Only the first eight items have a sprite.
                if (iCount == 8)
                {
                    break;
                }
                // Slot n uses the scene object named Item(n+1), so item 0 is shown on Item1.
                m_ptk2dItemSpriteArray[iCount] = (tk2dSprite)GameObject.Find("Item" + (iCount + 1).ToString()).GetComponent(typeof(tk2dSprite));
                if (m_ptk2dItemSpriteArray[iCount] == null)
                {
                    throw new Exception("*** Error: m_ptk2dItemSpriteArray[" + iCount + "] == null");
                }
                iCount++;
            }


            // CInventoryPanel
            m_ptk2dInventoryPanelSprite.renderer.enabled = true;

            // ItemUseHighlight
            m_ptk2dItemUseHighlight.renderer.enabled = true;

            // ItemCombineHighlightArray
            foreach (tk2dSprite tk2dSpritePanel in m_ptk2dItemCombineHighlightSpriteArray)
            {
                // Combine highlights start hidden; Draw then shows the ones whose item is marked.
                tk2dSpritePanel.renderer.enabled = false;
            }

            Draw();
        }

        void HandleInput()
        {
            if (m_pInventoryEnum == InventoryEnum.SelectItem)
            {
                if (CGameManager.GetInputManager().IsNewButton("Back"))
                {
                    // Cleared before ExitState so the rest of this OnUpdate skips Draw, which
                    // would otherwise re-enable the sprites that OnDeactivate just hid.
                    m_pCLevel.IsInventoryOpen = false;
                    CGameManager.GetStateManager().ExitState();
                }
                else if (CGameManager.GetInputManager().IsNewButton("Action"))
                {
                    // Select Item for level
                    if (m_pCLevel.ItemList.Count > 0)
                    {
                        // The 1-based cursor becomes a 0-based list index, and choosing an item
                        // also closes the screen.
                        m_pCLevel.SelectedItem = m_pCLevel.ItemList[m_iSelectedItem - 1];
                        m_pCLevel.IsInventoryOpen = false;
                        CGameManager.GetStateManager().ExitState();
                    }
                }
                else if (CGameManager.GetInputManager().IsNewButton("Combine"))
                {
                    if (m_pCLevel.ItemList.Count > 0)
                    {
                        m_pCLevel.ItemList[m_iSelectedItem - 1].IsCombineSelected = true;
                        // The first marked item fixes the group that every later mark must match.
                        m_iCombineGroup = m_pCLevel.ItemList[m_iSelectedItem - 1].Actor.CombineGroup;
                        if (m_iCombineGroup != null)
                        {
                            m_iItemsRequiredToCombine = 0;
                            // The part count comes from every actor in the selected map's
                            // locations and stages, not from the inventory.
                            foreach (CLocation pCLocation in m_pCLevel.SelectedMap.LocationList)
                            {
                                foreach (CStage pCStage in pCLocation.StageList)
                                {
                                    foreach (CActor pCActor in pCStage.ActorList)
                                    {
                                        if (m_iCombineGroup == pCActor.CombineGroup)
                                        {
                                            if (pCActor.IsCombineResult == false)
                                            {
                                                // Example: a group with three part actors and one
                                                // result actor counts 3 here, and the decrement
                                                // below leaves 2 more marks needed.
                                                m_iItemsRequiredToCombine++;
                                            }
                                            else
                                            {
                                                // Store results actor
                                                m_pCCombineResultActor = pCActor;
                                            }
                                        }
                                    }
                                }
                            }
                            // Combines item when already selected
                            m_iItemsRequiredToCombine--;
                        }
                        // The mode switches even when the group is null.
                        m_pInventoryEnum = InventoryEnum.CombineItems;
                    }
                }
                else if (CGameManager.GetInputManager().IsNewButton("View"))
                {
                    if (m_pCLevel.ItemList.Count > 0)
                    {
                        // Items whose actor is not viewable leave the mode unchanged.
                        if (CServiceLocator.GetLevel().ItemList[m_iSelectedItem - 1].Actor.IsViewableAsInventory == true)
                        {
                            m_pInventoryEnum = InventoryEnum.ViewItem;
                        }
                    }
                }
                else if (m_tsInputDelay >= TimeSpan.FromMilliseconds(150.0f))
                {
                    // GetKeyDown moves once per press, and the 150 ms gate drops presses that come
                    // closer together than that.
                    if (Input.GetKeyDown(KeyCode.RightArrow))
                    {
                        if (m_pCLevel.ItemList != null)
                        {
                            // Item
                            m_iSelectedItem++;
                            if (m_iSelectedItem > m_pCLevel.ItemList.Count)
                            {
                                m_iSelectedItem = m_pCLevel.ItemList.Count;
                            }
                        }
                        // The timer resets only when an arrow is pressed, so the first press after
                        // a pause is accepted at once.
                        m_tsInputDelay = TimeSpan.Zero;
                    }
                    else if (Input.GetKeyDown(KeyCode.LeftArrow))
                    {
                        if (m_pCLevel.ItemList != null)
                        {
                            // Item
                            m_iSelectedItem--;
                            if (m_iSelectedItem < 1)
                            {
                                m_iSelectedItem = 1;
                            }
                        }
                        m_tsInputDelay = TimeSpan.Zero;
                    }
                }            
            }
            else if (m_pInventoryEnum == InventoryEnum.CombineItems)
            {
                if (CGameManager.GetInputManager().IsNewButton("Back"))
                {
                    // Back unmarks every item, including the first one marked in SelectItem.
                    foreach (CItem pCItem in m_pCLevel.ItemList)
                    {
                        pCItem.IsCombineSelected = false;
                    }
                    m_pInventoryEnum = InventoryEnum.SelectItem;
                }
                else if (CGameManager.GetInputManager().IsNewButton("Combine"))
                {
                    // An item that is already marked, or that belongs to another group, is
                    // ignored, so each part counts once.
                    if ((m_iCombineGroup != null) && (m_pCLevel.ItemList[m_iSelectedItem - 1].IsCombineSelected == false))
                    {
                        if (m_pCLevel.ItemList[m_iSelectedItem - 1].Actor.CombineGroup == m_iCombineGroup)
                        {
                            m_pCLevel.ItemList[m_iSelectedItem - 1].IsCombineSelected = true;
                            m_iItemsRequiredToCombine--;
                            if (m_iItemsRequiredToCombine == 0)
                            {
                                // The sound marks the build; OnUpdate finishes the combine once
                                // the sound stops playing.
                                CGameManager.GetAudioManager().PlaySoundInstance("Hammering", 1.0f, false);
                                m_pInventoryEnum = InventoryEnum.Buiding;
                            }
                        }
                    }
                }
                else if (m_tsInputDelay >= TimeSpan.FromMilliseconds(150.0f))
                {
                    // Unlike SelectItem's GetKeyDown, GetKey keeps moving while an arrow is held,
                    // one step per 150 ms.
                    if (Input.GetKey(KeyCode.RightArrow))
                    {
                        if (m_pCLevel.ItemList != null)
                        {
                            // Item
                            m_iSelectedItem++;
                            if (m_iSelectedItem > m_pCLevel.ItemList.Count)
                            {
                                m_iSelectedItem = m_pCLevel.ItemList.Count;
                            }
                        }
                        m_tsInputDelay = TimeSpan.Zero;
                    }
                    else if (Input.GetKey(KeyCode.LeftArrow))
                    {
                        if (m_pCLevel.ItemList != null)
                        {
                            // Item
                            m_iSelectedItem--;
                            if (m_iSelectedItem < 1)
                            {
                                m_iSelectedItem = 1;
                            }
                        }
                        m_tsInputDelay = TimeSpan.Zero;
                    }
                }            
            }
            else if (m_pInventoryEnum == InventoryEnum.ViewItem)
            {
                // Use and Back both return to item selection.
                if (CGameManager.GetInputManager().IsNewButton("Use"))
                {
                    m_pInventoryEnum = InventoryEnum.SelectItem;
                }
                else if (CGameManager.GetInputManager().IsNewButton("Back"))
                {
                    m_pInventoryEnum = InventoryEnum.SelectItem;
                }
            }

        }

        // Update is called once per frame
        public override void OnUpdate()
        {
            HandleInput();

            CLevel pCLevel = CServiceLocator.GetLevel();
            m_tsInputDelay += TimeSpan.FromSeconds(Time.deltaTime);

            if (m_pInventoryEnum == InventoryEnum.Buiding)
            {
                // Building waits here, frame after frame, until no sound instance is playing.
                if (CGameManager.GetAudioManager().IsSoundInstancePlaying() == false)
                {
                    // Remove combine selections
                    for (int i = pCLevel.ItemList.Count - 1; i >= 0; i--)
                    {
                        // The loop runs backwards so RemoveAt does not shift items it has not yet
                        // visited. Example: with five items and items 2 and 4 marked, three
                        // remain, the new item becomes the fourth, and the cursor moves to 4.
                        if (pCLevel.ItemList[i].IsCombineSelected == true)
                        {
                            pCLevel.ItemList.RemoveAt(i);
                        }
                    }

                    // Add combine result to inventory
                    CItem pCItem = new CItem();
                    pCItem.Actor = m_pCCombineResultActor;
                    pCLevel.ItemList.Add(pCItem);
                    // The cursor moves to the new item at the end of the list.
                    m_iSelectedItem = pCLevel.ItemList.Count;

                    m_pInventoryEnum = InventoryEnum.SelectItem;
                }
            }

            // Leaving the screen has already hidden its sprites.
            if (pCLevel.IsInventoryOpen)
            {
                Draw();
            }
        }

        void Update()
        {
        }

        /// <summary>
        /// Hides everything OnActivate showed. Null item slots are the ones not filled at
        /// activation.
        /// </summary>
        public override void OnDeactivate()
        {
            // CInventoryPanel
            m_ptk2dInventoryPanelSprite.renderer.enabled = false;

            // ItemUseHighlight
            m_ptk2dItemUseHighlight.renderer.enabled = false;

            // ItemCombineHighlightArray
            foreach (tk2dSprite tk2dSpritePanel in m_ptk2dItemCombineHighlightSpriteArray)
            {
                tk2dSpritePanel.renderer.enabled = false;
            }

            foreach (tk2dSprite tk2dSpriteItem in m_ptk2dItemSpriteArray)
            {
                if (tk2dSpriteItem != null)
                {
                    tk2dSpriteItem.renderer.enabled = false;
                }
            }

        }

        public override void OnResume()
        {
        }

        public override void OnPause()
        {
        }

        // OnDestory is called when anything in the state is deconstructed
        void OnDestroy()
        {
        }

        // Draw
        void Draw()
        {
            CLevel pCLevel = CServiceLocator.GetLevel();
            int iCount = 0;
            foreach (CItem pCItem in pCLevel.ItemList)
            {
                // Only eight sprite slots exist, so items past the eighth are not drawn.
                if (iCount == 8)
                {
                    break;
                }
                if (iCount < 8)
                {
                    // Change sprite
                    m_ptk2dItemSpriteArray[iCount].spriteId = m_ptk2dItemSpriteArray[iCount].GetSpriteIdByName(pCItem.Actor.Image.FileName);

                    // Scale 2D sprite
                    Vector3 vecScale = new Vector3();
                    // Each sprite is chosen by its actor's image file name and scaled to a 90 by
                    // 82 box from its untrimmed bounds. Example: a max corner of (45, 20.5) gives
                    // a scale of 90/90 = 1 in x and 82/41 = 2 in y.
                    vecScale.x = 90.0f / (m_ptk2dItemSpriteArray[iCount].GetUntrimmedBounds().max.x * 2.0f);
                    vecScale.y = 82.0f / (m_ptk2dItemSpriteArray[iCount].GetUntrimmedBounds().max.y * 2.0f);
                    vecScale.z = 1.0f;
                    m_ptk2dItemSpriteArray[iCount].transform.localScale = vecScale;

                    // Wake
                    m_ptk2dItemSpriteArray[iCount].renderer.enabled = true;
                }
                else
                {
                    // Remove
                    m_ptk2dItemSpriteArray[iCount].renderer.enabled = false;
                }
                iCount++;
            }

            // Sprites past the list (the parts a combine removed) are hidden.
            for (int i = iCount; i < 8; i++)
            {
                if (m_ptk2dItemSpriteArray[i] != null)
                {
                    m_ptk2dItemSpriteArray[i].renderer.enabled = false;
                }
            }

            // ItemUseHighlight stands over the selected item's sprite.
            if (m_iSelectedItem <= iCount)
            {
                // The check keeps the cursor within the drawn slots, and the highlight keeps its
                // own z value.
                Vector3 vecPosition = m_ptk2dItemSpriteArray[m_iSelectedItem - 1].transform.position;
                vecPosition.z = m_ptk2dItemUseHighlight.transform.position.z;
                m_ptk2dItemUseHighlight.transform.position = vecPosition;
            }

            // ItemCombineHighlightArray shows the items marked for a combine.
            for (int i = 0; i < 8; i++)
            {
                // Highlight i follows item i, and highlights past the item count are hidden.
                m_ptk2dItemCombineHighlightSpriteArray[i].renderer.enabled = (i < iCount) && pCLevel.ItemList[i].IsCombineSelected;
            }
        }
    }
}
