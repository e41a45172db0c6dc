/*
 * Keeps the state of the player's avatar: money, experience, score, wins, suspect states, vehicle
 * poses and the sheep it can ride. Movement runs through locations. SetPlayersDestination records
 * the current location as the source, picks a facing, mounts or dismounts the sheep and clears the
 * current location. Each Update then advances the animation and sound flags and calls
 * CalculatePosition, which steps along the source-to-destination segment until the destination
 * becomes the current location. ReverseDirection can turn a walk around midway, and Initialize
 * must run after construction to set up the suspect states and the sheep.
 */
namespace VELRALIX.TrailerParkKingEp2.Model.Domain {
  using UnityEngine;
  using Services;
  using Enumerations;
  using System;

  public class CPlayer {

    // declarations
    private int m_iOID;
    private string m_sName;
    private int m_iMoney;
    private float m_fExperience;
    private float m_fMaxExperience = 100f;
    private float m_fBankedExperience = 25f;
    private float m_fRotation;
    private float m_fScore;
    private int m_iKingsWins;
    private int m_iTrucksWins;
    private CHamsterBall m_pCHamsterBall;
    private Vector2 m_vecPosition;
    private Vector2 m_vecSheepPosition;
    private Vector2 m_vecTruckPosition = new Vector2();
    private Vector2 m_vecCubeVanPosition = new Vector2();
    private Vector2 m_vecBusPosition = new Vector2();
    /// <summary>
    /// Created with the player but only set up by Initialize. Update animates it while walking
    /// sideways, or while it is mounted at rest and mid-stride.
    /// </summary>
    private CSheep m_pCSheep = new CSheep();
    private CLocation m_pCLocation;
    private CLocation m_pCSheepLocation;
    private CLocation m_pCSourceLocation;
    private CLocation m_pCDestinationLocation;
    private bool m_bIsMovementLocked = true;
    private bool m_bIsAvatarVisible = true;
    /// <summary>
    /// Distance already walked from the source along the current segment; it is reset to 0 on
    /// arrival.
    /// </summary>
    private float m_fMovementOffset;
    private bool m_bFootstepSound;
    private bool m_bLadderSound;
    private bool m_bTrialIsOver;
    private bool m_bMountedSheep;
    private bool m_bEnableSheep;
    private bool m_bFlipSheep;
    private bool m_bIsCubeVanVisible;
    private bool m_bIsBusVisible;
    private bool m_bIsTruckVisible;
    private bool m_bIsSuspectListEnabled;
    private float m_fTruckScale = 1f;
    private float m_fTruckAngle;
    private float m_fCubeVanScale = 1f;
    private float m_fCubeVanAngle;
    private float m_fBusAngle;
    private DirectionType m_enumDirection = DirectionType.Right;
    private Vector2 m_vecMousePosition = new Vector2();
    /// <summary>
    /// Avatar animation frame, cycling 1 to 4. Frames 1 and 3 are the rest poses on which the idle
    /// branch of Update stops.
    /// </summary>
    private int m_iFrame;
    /// <summary>
    /// One state per suspect, reached through SetSuspectState and GetSuspectState with 1-based
    /// indexes 1 to 10.
    /// </summary>
    private SuspectStateEnum[] m_pSuspectStateEnumArray = new SuspectStateEnum[10];
    /// <summary>
    /// Time since the last frame change, built up from Time.deltaTime in Update.
    /// </summary>
    private TimeSpan m_pElapsedTime = TimeSpan.Zero;

    public CPlayer() {        
      m_iFrame = 1;
    }

    /// <summary>
    /// Marks all ten suspects Identified and resets the sheep. The constructor does neither, so
    /// call this before using suspect states or the sheep.
    /// </summary>
    public void Initialize() {
      for (int i = 0; i < 10; ++i) {
        m_pSuspectStateEnumArray[i] = SuspectStateEnum.Identified;
      }
      m_pCSheep.Initialize();    
    }
    
    public Vector2 MousePosition {
      get {
        return m_vecMousePosition;
      }
      set {
        m_vecMousePosition = value;
      }
    }

    public Vector2 TruckPosition {
      get {
        return m_vecTruckPosition;
      }
      set {
        m_vecTruckPosition = value;
      }
    }

    public float TruckScale {
      get {
        return m_fTruckScale;
      }
      set {
        m_fTruckScale = value;
      }
    }

    public float CubeVanScale {
      get {
        return m_fCubeVanScale;
      }
      set {
        m_fCubeVanScale = value;
      }
    }

    public Vector2 CubeVanPosition {
      get {
        return m_vecCubeVanPosition;
      }
      set {
        m_vecCubeVanPosition = value;
      }
    }

    public Vector2 BusPosition {
      get {
        return m_vecBusPosition;
      }
      set {
        m_vecBusPosition = value;
      }
    }
    
    public bool IsAvatarVisible {
      get {
        return m_bIsAvatarVisible;
      }
      set {
        m_bIsAvatarVisible = value;
      }
    }

    public bool IsTruckVisible {
      get {
        return m_bIsTruckVisible;
      }
      set {
        m_bIsTruckVisible = value;
      }
    }

    public bool IsCubeVanVisible {
      get {
        return m_bIsCubeVanVisible;
      }
      set {
        m_bIsCubeVanVisible = value;
      }
    }

    public bool IsBusVisible {
      get {
        return m_bIsBusVisible;
      }
      set {
        m_bIsBusVisible = value;
      }
    }
    
    public float TruckAngle {
      get {
        return m_fTruckAngle;
      }
      set {
        m_fTruckAngle = value;
      }
    }

    public float CubeVanAngle {
      get {
        return m_fCubeVanAngle;
      }
      set {
        m_fCubeVanAngle = value;
      }
    }

    public float BusAngle {
      get {
        return m_fBusAngle;
      }
      set {
        m_fBusAngle = value;
      }
    }
    
    public int OID {
      get {
        return m_iOID;
      }
      set {
        m_iOID = value;
      }
    }

    public string Name {
      get {
        return m_sName;
      }
      set {
        m_sName = value;
      }
    }

    public int Money {
      get {
        return m_iMoney;
      }
      set  {
        m_iMoney = value;
      }
    }
    
    public bool IsMovementLocked {
      get {
        return m_bIsMovementLocked;
      }
      set {
        m_bIsMovementLocked = value;
      }
    }
    
    public bool MountedSheep {
      get {
        return m_bMountedSheep;
      }
      set {
        m_bMountedSheep = value;
      }
    }
    
    public bool EnableSheep {
      get {
        return m_bEnableSheep;
      }
      set {
        m_bEnableSheep = value;
      }
    }
    
    public bool FlipSheep {
      get {
        return m_bFlipSheep;
      }
      set {
        m_bFlipSheep = value;
      }
    }
    
    public float Experience {
      get {
        return m_fExperience;
      }
      set {
        m_fExperience = value;
      }      
    }
    
    public float MaxExperience {
      get {
        return m_fMaxExperience;
      }
      set {
        m_fMaxExperience = value;
      }      
    }

    public float Score {
      get {
        return m_fScore;
      }
      set {
        m_fScore = value;
      }      
    }

    public int KingsWins {
      get {
        return m_iKingsWins;
      }
      set {
        m_iKingsWins = value;
      }      
    }

    public int TrucksWins {
      get {
        return m_iTrucksWins;
      }
      set {
        m_iTrucksWins = value;
      }      
    }

    public float BankedExperience {
      get {
        return m_fBankedExperience;
      }
      set {
        m_fBankedExperience = value;
      }      
    }
    
    public CLocation Location {
      get {
        return m_pCLocation;
      }
      set {
        m_pCLocation = value;
        // The first location assigned also places the sheep when it has none. Later assignments
        // leave the sheep's location alone.
        if (m_pCSheepLocation == null) {
          m_pCSheepLocation = m_pCLocation;
        }
      }
    }

    public CLocation SheepLocation {
      get {
        return m_pCSheepLocation;
      }
      set {
        m_pCSheepLocation = value;
      }
    }

    public CHamsterBall HamsterBall {
      get {
        return m_pCHamsterBall;
      }
      set {
        m_pCHamsterBall = value;
      }
    }

    public CLocation SourceLocation {
      get {
        return m_pCSourceLocation;
      }
      set {
        m_pCSourceLocation = value;
      }
    }

    public CLocation DestinationLocation {
      get {
        return m_pCDestinationLocation;
      }
      set {
        m_pCDestinationLocation = value;
      }
    }

    public float MovementOffset {
      get {
        return m_fMovementOffset;
      }
      set {
        m_fMovementOffset = value;
      }      
    }

    public float Rotation {
      get {
        return m_fRotation;
      }
      set {
        m_fRotation = value;
      }      
    }
    
    public bool TrialIsOver {
      get {
        return m_bTrialIsOver;
      }
      set {
        m_bTrialIsOver = value;
      }      
    }

    public bool IsSuspectListEnabled {
      get {
        return m_bIsSuspectListEnabled;
      }
      set {
        m_bIsSuspectListEnabled = value;
      }      
    }

    public CSheep GetSheep() {
      return m_pCSheep;
    }
      
    public Vector2 GetPosition() {
      return m_vecPosition;
    }
    
    public Vector2 GetSheepPosition() {
      return m_vecSheepPosition;
    }

    public DirectionType GetDirection() {
      return m_enumDirection;
    }
    
    public int GetAnimationFrame() { 
      return m_iFrame;
    }
    
    /// <summary>
    /// iIndex is 1-based: 1 maps to slot 0 and 10 to slot 9. An index of 0 or above 10 throws
    /// IndexOutOfRangeException.
    /// </summary>
    public void SetSuspectState(int iIndex, SuspectStateEnum pSuspectStateEnum) { 
      m_pSuspectStateEnumArray[iIndex-1] = pSuspectStateEnum;
    } 
 
    /// <summary>
    /// Uses the same 1-based indexing as SetSuspectState.
    /// </summary>
    public SuspectStateEnum GetSuspectState(int iIndex) { 
      return m_pSuspectStateEnumArray[iIndex-1];
    } 

    /// <summary>
    /// True only for the Update call that advanced a sideways walk frame from 1 or 3, because
    /// Update clears the flag first.
    /// </summary>
    public bool GetFootstepSound() {
      return m_bFootstepSound;
    }
    
    public bool GetLadderSound() {
      return m_bLadderSound;
    }
    
    /// <summary>
    /// Only checks whether a destination is pending. CalculatePosition clears the destination on
    /// arrival, so true also means no walk is in progress.
    /// </summary>
    public bool IsAtDestination() {
      if (m_pCDestinationLocation == null) return true;
      return false;
    }
    
    /// <summary>
    /// While walking (no current location, but both a source and a destination), adds one step to
    /// the walked distance and places the avatar that far from the source along the segment.
    /// Otherwise it pins the avatar to its current location. The sheep's position follows its own
    /// location whenever one is set.
    /// </summary>
    public void CalculatePosition() {
      if (m_pCLocation == null) {
        if (m_pCSourceLocation != null && m_pCDestinationLocation != null) {
          float fAngle = CVectorUtility.CalculateAngleBetween(m_pCSourceLocation.Position, m_pCDestinationLocation.Position);
          float fOffset;
          float fDistance = (float)CVectorUtility.CalculateDistance(m_pCSourceLocation.Position, m_pCDestinationLocation.Position);
          float fOldDistance;
          // Splits the segment into roughly 4-unit steps that divide it evenly: a distance of 10
          // gives (int)2.5 = 2 steps of 5. A segment shorter than 4 is walked in one step.
          fOffset = fDistance / Math.Max(1, (int)(fDistance / 4));
          m_fMovementOffset += fOffset;
          // In this formula, angle 0 moves toward smaller y and π/2 toward larger x. This matches
          // SetPlayersDestination treating angles near 0 as Up.
          m_vecPosition.x = m_pCSourceLocation.Position.x + (float)Math.Sin(fAngle) * m_fMovementOffset;
          m_vecPosition.y = m_pCSourceLocation.Position.y - (float)Math.Cos(fAngle) * m_fMovementOffset;
          // Arrival is found by comparing the distance walked from the source with the segment
          // length. For a length of 10 walked in steps of 5, the second call reaches 10.
          fOldDistance = (float)CVectorUtility.CalculateDistance(m_pCSourceLocation.Position, m_vecPosition);
          // On arrival the destination becomes the current location and both ends are cleared.
          // This stops further stepping and makes IsAtDestination true.
          if (fOldDistance >= fDistance) {
            m_fMovementOffset = 0f;
            m_pCLocation = m_pCDestinationLocation;
            m_pCSourceLocation = null;
            m_pCDestinationLocation = null;
          }
        }      
      }
      else {
        m_vecPosition = m_pCLocation.Position;
      }
      if (m_pCSheepLocation != null) {
        m_vecSheepPosition = m_pCSheepLocation.Position;
      }
    }

    /// <summary>
    /// Turns a walk around by swapping source and destination, then re-measuring the walked
    /// distance from the new source. Both ends must be set, because their positions are read.
    /// Example: on a 20-unit segment after walking 5, the offset becomes |5 - 20| = 15, so the
    /// avatar does not jump. The facing flips to its opposite.
    /// </summary>
    public void ReverseDirection() {
      CLocation pCTempLocation = null;
      pCTempLocation = m_pCDestinationLocation;
      m_pCDestinationLocation = m_pCSourceLocation;
      m_pCSourceLocation = pCTempLocation;
      float fDistance = (float)CVectorUtility.CalculateDistance(m_pCSourceLocation.Position, m_pCDestinationLocation.Position);
      m_fMovementOffset = Math.Abs(m_fMovementOffset - fDistance);
      switch (m_enumDirection) {
      case DirectionType.Right:
        m_enumDirection = DirectionType.Left;
        break;
      case DirectionType.Left:
        m_enumDirection = DirectionType.Right;
        break;
      case DirectionType.Up:
        m_enumDirection = DirectionType.Down;
        break;
      case DirectionType.Down:
        m_enumDirection = DirectionType.Up;
        break;
      } 
    }
    
    /// <summary>
    /// Starts a walk from the current location, which must be set because its position is read. The
    /// angle to the target, brought into 0 to 2π by one wrap, picks the facing. Within π/36 (5
    /// degrees) of 0 is Up and of π is Down; both drop a mounted sheep at the current location.
    /// Otherwise, within π/2 of π/2 is Right and of 3π/2 is Left; these mount the sheep if it is
    /// enabled and standing at the player's location. If no test matches, the old facing stays.
    /// </summary>
    public void SetPlayersDestination(CLocation pCDestinationLocation) {
      m_pCDestinationLocation = pCDestinationLocation;
      m_pCSourceLocation = m_pCLocation;
      float fAngle = CVectorUtility.CalculateAngleBetween(m_pCSourceLocation.Position, m_pCDestinationLocation.Position);
      if (fAngle > 2 * Mathf.PI) {
        fAngle -= 2 * Mathf.PI;
      }
      else if (fAngle < 0f) {
        fAngle += 2 * Mathf.PI;
      }
      if (Math.Abs(CVectorUtility.CalculateAngleDifference(fAngle, 0)) < Mathf.PI/36) {
        m_enumDirection = DirectionType.Up;
        if (m_bMountedSheep && m_bEnableSheep) {        
          m_bMountedSheep = false;
          m_pCSheepLocation = m_pCLocation;
          m_vecSheepPosition = m_pCLocation.Position;
        }
      }
      else if (Math.Abs(CVectorUtility.CalculateAngleDifference(fAngle, Mathf.PI)) < Mathf.PI/36) {
        m_enumDirection = DirectionType.Down;
        if (m_bMountedSheep && m_bEnableSheep) {        
          m_bMountedSheep = false;
          m_pCSheepLocation = m_pCLocation;
          m_vecSheepPosition = m_pCLocation.Position;
        }
      }
      else if (Math.Abs(CVectorUtility.CalculateAngleDifference(fAngle, Mathf.PI/2)) < Mathf.PI/2) {
        m_enumDirection = DirectionType.Right;
        if (!m_bMountedSheep && m_bEnableSheep && m_pCLocation == m_pCSheepLocation) {
          m_bMountedSheep = true;
        }
      }
      else if (Math.Abs(CVectorUtility.CalculateAngleDifference(fAngle, 1.5f * Mathf.PI)) < Mathf.PI/2) {
        m_enumDirection = DirectionType.Left;
        if (!m_bMountedSheep && m_bEnableSheep && m_pCLocation == m_pCSheepLocation) {
          m_bMountedSheep = true;
        }
      }
      // Clearing the current location is what makes CalculatePosition start stepping along the new
      // segment.
      m_pCLocation = null;
    }

    /// <summary>
    /// Call once per frame. Walking speed and idle settling are counted per call, not per second.
    /// </summary>
    public void Update() {
      m_pElapsedTime += TimeSpan.FromSeconds(Time.deltaTime);
      // Both sound flags are cleared on every call, so each stays true for a single Update.
      m_bFootstepSound = false;
      m_bLadderSound = false;
      if (m_pCDestinationLocation != null) {
        // Sideways walking changes frame after more than 100 ms and raises the footstep flag when
        // leaving frame 1 or 3. The sheep animates alongside.
        if (m_enumDirection == DirectionType.Left || m_enumDirection == DirectionType.Right) {
          if (m_pElapsedTime > TimeSpan.FromMilliseconds(100)) {
            if (m_iFrame == 1 || m_iFrame == 3) {
              m_bFootstepSound = true;
            }
            m_iFrame++;
            if (m_iFrame > 4) {
              m_iFrame = 1;
            }
            m_pElapsedTime = TimeSpan.Zero;
          }
          m_pCSheep.Update();
        }
        else if (m_enumDirection == DirectionType.Up || m_enumDirection == DirectionType.Down) {
          if (m_pElapsedTime > TimeSpan.FromMilliseconds(80)) {
            if (m_iFrame == 1 || m_iFrame == 3) {
              m_bLadderSound = true;
            }
            m_iFrame++;
            if (m_iFrame > 4) {
              m_iFrame = 1;
            }
            m_pElapsedTime = TimeSpan.Zero;
          }
        }
      }
      else if (m_bEnableSheep && m_bMountedSheep) {
        if (m_pCSheep.GetFrame() != 1 && m_pCSheep.GetFrame() != 5) {        
          m_pCSheep.Update();
        }      
      }
      else if (m_iFrame != 1 && m_iFrame != 3) {
        m_iFrame++;
        if (m_iFrame > 4) {
          m_iFrame = 1;
        }
      }
      CalculatePosition();
    }
  }
}
