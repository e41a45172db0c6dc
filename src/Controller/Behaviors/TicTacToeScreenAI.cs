using System;
using UnityEngine;
using VELRALIX.TrailerParkKingEp2.Controller.Services;
using VELRALIX.TrailerParkKingEp2.Model.Domain;
using VELRALIX.TrailerParkKingEp2.Model.Services;

namespace VELRALIX.TrailerParkKingEp2.Controller.Behaviors {
  /// <summary>
  ///  TicTacToeScreenAI is used to control the Tic Tac Toe Game
  /// </summary>
  public class TicTacToeScreenAI : MonoBehaviour {
    // Data Members
    private GameObject m_pTicTacToeScreen = null;
    /// <summary>
    /// Indexed [x, y] with x as column and y as row; cells are numbered 1 to 9 row by row, so cell
    /// n sits at x = (n - 1) % 3, y = (n - 1) / 3.
    /// </summary>
    private EnumTicTacToeSquares[,] m_pEnumTicTacToeArray = new EnumTicTacToeSquares[3, 3];
    /// <summary>
    /// Sprite for cell n is stored at index n - 1, which is y * 3 + x; cell 6 is x = 2, y = 1,
    /// index 5.
    /// </summary>
    private tk2dSprite[] m_pBoardPieces = new tk2dSprite[9];

    private Vector3 m_vecMousePosition = Vector3.zero;
    private Vector3 m_vecMapSavePosition = Vector3.zero;

    private tk2dTextMesh m_pKingsScore = null;
    private tk2dTextMesh m_pTrucksScore = null;
    private tk2dTextMesh m_pGameOver = null;
    private TimeSpan m_tsWaitForTimerDelay;
    private TimeSpan m_tsGameOverTimer;
    // the current level
    private CLevel m_pCLevel = null;

    // the player
    private CPlayer m_pCPlayer = null;
    // is the game over
    private bool m_bGameOver = false;
    // what avatar does the player have
    private EnumTicTacToeSquares m_pEnumPlayersAvatar;
    // what avatar does the computer have
    private EnumTicTacToeSquares m_pEnumComputersAvatar;
    // Enumeration of the players turns
    private EnumOpponentList m_pEnumPlayersTurn;


    /// <summary>
    ///   Awake is called by Unity to set up the mini-game
    /// </summary>
    private void Awake() {
      // find the objects
      m_pTicTacToeScreen = GameObject.Find("TicTacToeScreen");
      // The screen is registered and hidden at load, and Initialize turns it back on when a round
      // starts.
      if (m_pTicTacToeScreen != null) {
        CGameManager.GetRegistryManager().Add(m_pTicTacToeScreen);
        m_pTicTacToeScreen.SetActive(false);
      } else
        throw new System.Exception("ERROR: Unable to Find GameObject TicTacToeScreen");
    }


    /// <summary>
    ///   Start is called by Unity to get the text meshes for score display
    /// </summary>
    private void Start() {
      m_pKingsScore   = GameObject.Find("KingsScore").GetComponent(typeof(tk2dTextMesh)) as tk2dTextMesh;
      m_pTrucksScore  = GameObject.Find("TrucksScore").GetComponent(typeof(tk2dTextMesh)) as tk2dTextMesh;
      m_pGameOver     = GameObject.Find("GameOver").GetComponent(typeof(tk2dTextMesh)) as tk2dTextMesh;
    }


    /// <summary>
    ///   Initialize the Tic Tac Toe mini game
    /// </summary>
    /// <param name="pEnumPlayersTurn">EnumOpponentList</param>
    public void Initialize(EnumOpponentList pEnumPlayersTurn) {
      // get the current level
      m_pCLevel = CServiceLocator.GetLevel();

      // move the camera into place
      m_vecMapSavePosition = tk2dCamera.Instance.camera.transform.position;
      // Keeps the saved z so the camera does not move along its depth axis while it is centred at
      // the origin.
      tk2dCamera.Instance.camera.transform.position = new Vector3(
        0.0f, 0.0f, m_vecMapSavePosition.z);

      // find the game objects
      m_pCPlayer = m_pCLevel.GetPlayer();
      m_pCPlayer.Score = 0.0f;
      // Five seconds of countdown run after a round ends before the state is closed.
      m_tsGameOverTimer = TimeSpan.FromSeconds(5);
      // The computer's two second delay is measured from this value.
      m_tsWaitForTimerDelay = TimeSpan.Zero;

      // intialize the game
      m_bGameOver = false;

      // who goes first
      m_pEnumPlayersTurn = pEnumPlayersTurn;
      // Whoever is passed in moves first and plays X, so X always opens the round.
      if (pEnumPlayersTurn == EnumOpponentList.King) {
        m_pEnumPlayersAvatar    = EnumTicTacToeSquares.X;
        m_pEnumComputersAvatar  = EnumTicTacToeSquares.O;
      } else {
        m_pEnumPlayersAvatar    = EnumTicTacToeSquares.O;
        m_pEnumComputersAvatar  = EnumTicTacToeSquares.X;
      }

      // initialize the sprites
      m_pBoardPieces[0] = GameObject.Find("Position01").GetComponent(typeof(tk2dSprite)) as tk2dSprite;
      m_pBoardPieces[1] = GameObject.Find("Position02").GetComponent(typeof(tk2dSprite)) as tk2dSprite;
      m_pBoardPieces[2] = GameObject.Find("Position03").GetComponent(typeof(tk2dSprite)) as tk2dSprite;
      m_pBoardPieces[3] = GameObject.Find("Position04").GetComponent(typeof(tk2dSprite)) as tk2dSprite;
      m_pBoardPieces[4] = GameObject.Find("Position05").GetComponent(typeof(tk2dSprite)) as tk2dSprite;
      m_pBoardPieces[5] = GameObject.Find("Position06").GetComponent(typeof(tk2dSprite)) as tk2dSprite;
      m_pBoardPieces[6] = GameObject.Find("Position07").GetComponent(typeof(tk2dSprite)) as tk2dSprite;
      m_pBoardPieces[7] = GameObject.Find("Position08").GetComponent(typeof(tk2dSprite)) as tk2dSprite;
      m_pBoardPieces[8] = GameObject.Find("Position09").GetComponent(typeof(tk2dSprite)) as tk2dSprite;

      // empty out the Tic-Tac-Toe board
      for (int x = 0; x < 3; x++) {
        for (int y = 0; y < 3; y++) {
          m_pEnumTicTacToeArray[x, y] = EnumTicTacToeSquares.Empty;
          // Uses the same y * 3 + x index as SetPosition, so the sprites and the array stay in
          // step.
          m_pBoardPieces[y * 3 + x].spriteId = m_pBoardPieces[y * 3 + x].GetSpriteIdByName("Empty.Square");
        }
      }

      // set active
      gameObject.SetActive(true);
    }


    /// <summary>
    ///   Deactivate the state by hiding the game over text, putting the camera back and turning off
    ///   the game object.
    /// </summary>
    public void Deactivate() {
      // turn off the render
      m_pGameOver.renderer.enabled = false;
      // put the camera back where Initialize found it
      tk2dCamera.Instance.camera.transform.position = m_vecMapSavePosition;

      // turn off the screen
      gameObject.SetActive(false);
    }


    /// <summary>
    ///   Handle Mouse Down
    /// </summary>
    private void HandleMouseDown() {
      // if it is the players turn
      if (m_pEnumPlayersTurn == EnumOpponentList.King) {
        // get the position of the tap
        RaycastHit pHit;
        Ray pRay = tk2dCamera.Instance.camera.ScreenPointToRay(Input.mousePosition);
        // Only taps that hit a collider within 100 units count; anything else leaves the turn with
        // the player.
        if (!Physics.Raycast(pRay, out pHit, 100)) {
          return;
        } 

        // Matches by object name, so the board objects must keep the names Position01 to
        // Position09. A tap on a filled cell is ignored and the turn stays with the player.
        if (pHit.transform.name.StartsWith("Position") &&
            GetPosition(int.Parse(pHit.transform.name.Substring(8))) != EnumTicTacToeSquares.Empty) {
          return;
        }
        switch (pHit.transform.name) {
        case "Position01":
          PlayRandomKarateSound();
          // Starts the computer's delay again so it waits the full two seconds after this move.
          m_tsWaitForTimerDelay = TimeSpan.Zero;
          SetPosition(1, m_pEnumPlayersAvatar); m_pEnumPlayersTurn = EnumOpponentList.Truck;
          break;
        case "Position02":
          PlayRandomKarateSound();
          m_tsWaitForTimerDelay = TimeSpan.Zero;
          SetPosition(2, m_pEnumPlayersAvatar); m_pEnumPlayersTurn = EnumOpponentList.Truck;
          break;
        case "Position03":
          PlayRandomKarateSound();
          m_tsWaitForTimerDelay = TimeSpan.Zero;
          SetPosition(3, m_pEnumPlayersAvatar); m_pEnumPlayersTurn = EnumOpponentList.Truck;
          break;
        case "Position04":
          PlayRandomKarateSound();
          m_tsWaitForTimerDelay = TimeSpan.Zero;
          SetPosition(4, m_pEnumPlayersAvatar); m_pEnumPlayersTurn = EnumOpponentList.Truck;
          break;
        case "Position05":
          PlayRandomKarateSound();
          m_tsWaitForTimerDelay = TimeSpan.Zero;
          SetPosition(5, m_pEnumPlayersAvatar); m_pEnumPlayersTurn = EnumOpponentList.Truck;
          break;
        case "Position06":
          PlayRandomKarateSound();
          m_tsWaitForTimerDelay = TimeSpan.Zero;
          SetPosition(6, m_pEnumPlayersAvatar); m_pEnumPlayersTurn = EnumOpponentList.Truck;
          break;
        case "Position07":
          PlayRandomKarateSound();
          m_tsWaitForTimerDelay = TimeSpan.Zero;
          SetPosition(7, m_pEnumPlayersAvatar); m_pEnumPlayersTurn = EnumOpponentList.Truck;
          break;
        case "Position08":
          PlayRandomKarateSound();
          m_tsWaitForTimerDelay = TimeSpan.Zero;
          SetPosition(8, m_pEnumPlayersAvatar); m_pEnumPlayersTurn = EnumOpponentList.Truck;
          break;
        case "Position09":
          PlayRandomKarateSound();
          m_tsWaitForTimerDelay = TimeSpan.Zero;
          SetPosition(9, m_pEnumPlayersAvatar); m_pEnumPlayersTurn = EnumOpponentList.Truck;
          break;
        }
      }
    }


    /// <summary>
    ///   Handle Input - Get the location of the mouse
    /// </summary>
    public void HandleInput() {
      // get the world position of the mouse
      m_vecMousePosition = tk2dCamera.Instance.camera.ScreenToWorldPoint(
        new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1.0f));
      // The z is fixed so the point lies at a known depth whatever the camera depth is.
      m_vecMousePosition.z = -20.0f;
      m_vecMousePosition = CVectorUtility.CorrectScreenOrigin( m_vecMousePosition);

      // Moves come only from touches that begin this frame.
      if (Input.touches.Length > 0) {
        foreach (Touch pTouch in Input.touches) {
          if (pTouch.phase == TouchPhase.Began) {
            HandleMouseDown();
          }
        }
      }
    }


    /// <summary>
    ///   Select a random sound to play
    /// </summary>
    private void PlayRandomKarateSound(){
      // randomize a value between one and four
      int iRandomNumber = (int)( CRandonUtility.RandomBetween( 1.0f, 5.0f) );

      // select the sound effect
      switch( iRandomNumber){
      // RandomBetween(1, 5) is cast down to an int, so 1 to 4 pick a sound; any other value plays
      // nothing.
      case 1:
        CGameManager.GetAudioManager().PlaySound("Karate.1", 1f); 
        break;
      case 2:
        CGameManager.GetAudioManager().PlaySound("Karate.2", 1f); 
        break;
      case 3: 
        CGameManager.GetAudioManager().PlaySound("Karate.3", 1f); 
        break;
      case 4: 
        CGameManager.GetAudioManager().PlaySound("Karate.4", 1f); 
        break;
      }
    } 


    /// <summary>
    ///   Move the AI Artificial Control
    /// </summary>
    private void AiMove() {
      // Checks for a winning move first and a block second, and only then plays a random cell.
      int iCountedMoves;
      // Counts empty cells in scan order, starting at 1, to find the chosen one.
      int iCheck  = 1;

      // count the number of available moves
      iCountedMoves = CountAvailableMoves();

      // if there are available moves
      if (iCountedMoves > 0) {
        // if the computer can win, go for it
        if (AiSmartMove(m_pEnumComputersAvatar) == false &&
            AiSmartMove(m_pEnumPlayersAvatar) == false) {

          // get the randomizer
          int iRandomNumber = (int)CRandonUtility.RandomBetween(1.0f, iCountedMoves + 1);
          // Reused as the 1-based number of the cell being scanned, counting every cell whether it
          // is empty or not.
          iCountedMoves     = 1;

          // randomly select one of these moves
          for (int y = 0; y < 3; y++) {
            // Scans row by row so the count matches the cell numbering used by SetPosition.
            for (int x = 0; x < 3; x++) {
              if ( m_pEnumTicTacToeArray[x,y] == EnumTicTacToeSquares.Empty ) {
                // Places the piece on the iRandomNumber-th empty cell; with 4 empty cells and a
                // roll of 3, the third empty cell in scan order is taken.
                if (iCheck == iRandomNumber) {
                  SetPosition(iCountedMoves, m_pEnumComputersAvatar);
                }

                iCheck++;
              }
              // Increases for every cell so it always holds the cell number that goes with (x, y).
              iCountedMoves++;
            }
          }
        }

        // The sound plays whether the move was a win, a block or random.
        PlayRandomKarateSound();
      }
    }


    /// <summary>
    ///   Count the Number of Availabled Piece Remaining on the Board
    /// </summary>
    /// <returns>int</returns>
    private int CountAvailableMoves() {
      // count the number of available moves
      int iCountedMoves = 0;
      // Returns 0 when the board is full; FixedUpdate treats that as a draw.
      for (int y = 0; y < 3; y++) {
        for (int x = 0; x < 3; x++) {
          if (m_pEnumTicTacToeArray[x, y] == EnumTicTacToeSquares.Empty) {
            iCountedMoves++;
          }
        }
      }

      return iCountedMoves;
    }


    /// <summary>
    ///   Try To Pick A Spot That Either Wins Or Blocks Losing
    /// </summary>
    /// <param name="pEnumAvatarCompare">EnumTicTacToeSquares</param>
    /// <returns>bool</returns>
    private bool AiSmartMove(EnumTicTacToeSquares pEnumAvatarCompare) {
      // check horzontal
      for (int y = 0; y < 3; y++) {
        // Row y covers cells y*3+1 to y*3+3; in row 1 the third square is cell 6.
        if ((m_pEnumTicTacToeArray[0, y] == pEnumAvatarCompare) &&
            (m_pEnumTicTacToeArray[1, y] == pEnumAvatarCompare) &&
            (m_pEnumTicTacToeArray[2, y] == EnumTicTacToeSquares.Empty)) {
          // Always places the computer's piece, both when it wins and when it blocks the player.
          SetPosition((y * 3) + 3, m_pEnumComputersAvatar);
          return true;
        } else if ( (m_pEnumTicTacToeArray[0, y] == pEnumAvatarCompare) &&
            (m_pEnumTicTacToeArray[2, y] == pEnumAvatarCompare) &&
            (m_pEnumTicTacToeArray[1, y] == EnumTicTacToeSquares.Empty)) {
          SetPosition((y * 3) + 2, m_pEnumComputersAvatar);
          return true;
        } else if ((m_pEnumTicTacToeArray[1, y] == pEnumAvatarCompare) &&
            (m_pEnumTicTacToeArray[2, y] == pEnumAvatarCompare) &&
            (m_pEnumTicTacToeArray[0, y] == EnumTicTacToeSquares.Empty)) {
          SetPosition((y * 3) + 1, m_pEnumComputersAvatar);
          return true;
        }
      }

      // check vertical
      for (int x = 0; x < 3; x++) {
        if ((m_pEnumTicTacToeArray[x, 0] == pEnumAvatarCompare) &&
            (m_pEnumTicTacToeArray[x, 1] == pEnumAvatarCompare) &&
            (m_pEnumTicTacToeArray[x, 2] == EnumTicTacToeSquares.Empty)) {
          // Column x covers cells x+1, x+4 and x+7; for x = 2 the bottom cell is 3*2+3 = 9.
          SetPosition(3 * 2 + (x + 1), m_pEnumComputersAvatar);
          return true;
        } else if ( (m_pEnumTicTacToeArray[x, 0] == pEnumAvatarCompare) &&
            (m_pEnumTicTacToeArray[x, 2] == pEnumAvatarCompare) &&
            (m_pEnumTicTacToeArray[x, 1] == EnumTicTacToeSquares.Empty)) {
          SetPosition(3 + (x + 1), m_pEnumComputersAvatar);
          return true;
        } else if ( (m_pEnumTicTacToeArray[x, 1] == pEnumAvatarCompare) &&
            (m_pEnumTicTacToeArray[x, 2] == pEnumAvatarCompare) &&
            (m_pEnumTicTacToeArray[x, 0] == EnumTicTacToeSquares.Empty)) {
          SetPosition(0 + (x + 1), m_pEnumComputersAvatar);
          return true;
        }

      }

      // check diagonal
      if ( (GetPosition(1) == pEnumAvatarCompare) &&
           (GetPosition(5) == pEnumAvatarCompare) &&
           (GetPosition(9) == EnumTicTacToeSquares.Empty) ) {
        // Cells 1, 5 and 9 form one diagonal and cells 3, 5 and 7 the other.
        SetPosition(9, m_pEnumComputersAvatar);
        return true;
      } else if ( (GetPosition(1) == pEnumAvatarCompare) &&
           (GetPosition(5) == EnumTicTacToeSquares.Empty) &&
           (GetPosition(9) == pEnumAvatarCompare) ) {
        SetPosition(5, m_pEnumComputersAvatar);
        return true;
      } else if ((GetPosition(1) == EnumTicTacToeSquares.Empty) &&
           (GetPosition(5) == pEnumAvatarCompare) &&
           (GetPosition(9) == pEnumAvatarCompare)) {
        SetPosition(1, m_pEnumComputersAvatar);
        return true;
      } else if ( (GetPosition(3) == pEnumAvatarCompare) &&
           (GetPosition(5) == pEnumAvatarCompare) &&
           (GetPosition(7) == EnumTicTacToeSquares.Empty) ) {
        SetPosition(7, m_pEnumComputersAvatar);
        return true;
      } else if ( (GetPosition(3) == pEnumAvatarCompare) &&
           (GetPosition(5) == EnumTicTacToeSquares.Empty) &&
           (GetPosition(7) == pEnumAvatarCompare) ) {
        SetPosition(5, m_pEnumComputersAvatar);
        return true;
      } else if ( (GetPosition(3) == EnumTicTacToeSquares.Empty) &&
           (GetPosition(5) == pEnumAvatarCompare) &&
           (GetPosition(7) == pEnumAvatarCompare) ) {
        SetPosition(3, m_pEnumComputersAvatar);
        return true;
      }

      // False leaves the board unchanged so the caller can try the next option.
      return false;
    }


    /// <summary>
    ///  Find the Winner
    /// </summary>
    /// <param name="pEnumAvatarCompare">EnumTicTacToeSquares</param>
    /// <returns>bool</returns>
    private bool IsThereAWin(EnumTicTacToeSquares pEnumAvatarCompare) {
      // check horzontal
      for (int y = 0; y < 3; y++) {
        if ((m_pEnumTicTacToeArray[0, y] == pEnumAvatarCompare) &&
            (m_pEnumTicTacToeArray[1, y] == pEnumAvatarCompare) &&
            (m_pEnumTicTacToeArray[2, y] == pEnumAvatarCompare)) {
              return true;
        }
      }

      // check vertical
      for (int x = 0; x < 3; x++) {
        if ((m_pEnumTicTacToeArray[x, 0] == pEnumAvatarCompare) &&
            (m_pEnumTicTacToeArray[x, 1] == pEnumAvatarCompare) &&
            (m_pEnumTicTacToeArray[x, 2] == pEnumAvatarCompare)) {
          return true;
        }
      }

      // check diagonal
      if ((GetPosition(1) == pEnumAvatarCompare) &&
           (GetPosition(5) == pEnumAvatarCompare) &&
           (GetPosition(9) == pEnumAvatarCompare)) {
          return true;
      } else if ((GetPosition(3) == pEnumAvatarCompare) &&
           (GetPosition(5) == pEnumAvatarCompare) &&
           (GetPosition(7) == pEnumAvatarCompare)) {
        return true;
      }

      return false;
    }


    /// <summary>
    ///   Returns the Avatar at the gien position.
    /// </summary>
    /// <param name="iPosition">int</param>
    /// <returns>EnumTicTacToeSquares</returns>
    private EnumTicTacToeSquares GetPosition(int iPosition) {
      // Cell numbers run from 1 to 9 row by row; any other value throws.
      int iCounter = 1;

      for (int y = 0; y < 3; y++) {
        for (int x = 0; x < 3; x++) {
          if (iCounter == iPosition) {
            return m_pEnumTicTacToeArray[x, y];
          }

          iCounter++;
        }
      }

      // should never get here
      throw new System.Exception("Error: Invalid Cell");
    }


    /// <summary>
    ///   Sets the given position to the desired avatar.
    /// </summary>
    /// <param name="iPosition">int</param>
    /// <param name="pEnumOpponentList">EnumTicTacToeSquares</param>
    private void SetPosition(int iPosition, EnumTicTacToeSquares pEnumOpponentList) {
      // Only X or O can be placed here; passing Empty throws after the array cell has already been
      // written.
      int iCounter = 1;

      for (int y = 0; y < 3; y++) {
        for (int x = 0; x < 3; x++) {
          if (iCounter == iPosition) {
            m_pEnumTicTacToeArray[x, y] = pEnumOpponentList;
            if (pEnumOpponentList == EnumTicTacToeSquares.X) {
              // iCounter - 1 equals y * 3 + x, the same index Initialize uses for the sprites.
              m_pBoardPieces[iCounter - 1].spriteId = m_pBoardPieces[iCounter - 1].GetSpriteIdByName("Tic.Tac.Toe-X");
            } else if (pEnumOpponentList == EnumTicTacToeSquares.O) {
              m_pBoardPieces[iCounter - 1].spriteId = m_pBoardPieces[iCounter - 1].GetSpriteIdByName("Tic.Tac.Toe-O");
            } else
              throw new System.Exception("Error: Unknown Board Piece");

            return;
          }

          iCounter++;
        }
      }

      // should never get here
      throw new System.Exception("Error: Invalid Cell");
    }


    /// <summary>
    /// FixedUpdate is called by Unity to Render a fixed set of physical forces.
    /// </summary>
    private void FixedUpdate() {
      // Scores are redrawn every step, so changes to the player's win counts show up at once.
      m_pKingsScore.text = "King's Score: "   + m_pCPlayer.KingsWins.ToString();
      m_pTrucksScore.text = "Truck's Score: "  + m_pCPlayer.TrucksWins.ToString();

      // the game over test
      if( m_bGameOver == false ){
        // check for a winner
        if (IsThereAWin(m_pEnumComputersAvatar)) {
          // The computer's win is checked first, so it counts if both sides show a line.
          m_pCPlayer.TrucksWins++;
          m_bGameOver = true;

        } else if (IsThereAWin(m_pEnumPlayersAvatar)) {
          m_pCPlayer.KingsWins++;
          m_bGameOver = true;

        } else if (CountAvailableMoves() == 0) {
          // A full board with no line is a draw and adds to neither score.
          m_bGameOver = true;

        } else if( m_pEnumPlayersTurn != EnumOpponentList.King){
          // Time.deltaTime inside FixedUpdate is the fixed timestep, so this adds up physics
          // steps.
          m_tsWaitForTimerDelay += TimeSpan.FromSeconds( Time.deltaTime );

          // The computer waits more than two seconds after the player's move before it plays.
          if( m_tsWaitForTimerDelay > TimeSpan.FromSeconds( 2 ) ) {
            // The delay is not reset here; after a computer move the turn passes back and the next
            // player tap resets it.
            AiMove();
            // When the board is full the turn is not handed back, and the next check ends the
            // round as a draw or a win.
            if( CountAvailableMoves() > 0 ){
              m_pEnumPlayersTurn = EnumOpponentList.King;
            }
          }
        } 
      } else {
        // game over - wait a few seconds before ending the game
        m_tsGameOverTimer -= TimeSpan.FromSeconds(Time.deltaTime);
        // -TimeSpan.Zero equals zero, so the state closes once the five seconds are used up.
        if ( m_tsGameOverTimer  < -TimeSpan.Zero){
          // close the mini game
          m_pCLevel.IsMiniGameOpen = false;

          // close this state
          CGameManager.GetStateManager().ExitState();
        } 
      }
    }


    /// <summary>
    ///  Update is called by Unity each frame.  This is the Main Engine Game Loop.
    /// </summary>
    public void Update() {
      // read the user input
      if( m_bGameOver == false ) {
        // Input stops as soon as the round is decided, so no moves can be made during the game
        // over countdown.
        HandleInput();
      }
    }
  }
}
