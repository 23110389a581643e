using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Scene-side unit. `unitModel.PosX`/`PosZ` are the source of truth for position, and the world
/// transform follows them.
/// </summary>
public class UnitMain : MonoBehaviour {
  public enum Action { Move, Primary, Secondary, Done }
  public UnitModel unitModel;
  public Skill PrimarySkill;
  public Skill SecondarySkill;
  public AI AIModule;
  public AudioSource audioSource;

  // Internals
  [HideInInspector]
  public bool isSelected = false;
  [HideInInspector]
  public bool isAimingMove = false;
  [HideInInspector]
  public bool isAimingSkill = false;
  [HideInInspector]
  public Skill currentSkill = null;
  [HideInInspector]
  public bool MovedThisTurn = false;

  public int movementRange = 4;
  private GameObject currentTile;
  private float moveTime = 0.2f;
  private bool startedMoving = false;

  private Animator animator;
  private IEnumerator updatePositionCoroutine;

  //
  // MonoBehaviour methods
  //
	// Use this for initialization
	void Start() {
    animator = GetComponent<Animator>();
    if (animator != null) {
      // A random start offset keeps idle animations of different units out of sync.
      animator.Play("Idle", -1, Random.Range(0.0f, 1.0f));
    }
		PrimarySkill.unitMain = this;
    // `Update` reads `currentTile` every frame, so it must be set here.
    SetCurrentTile(MapMain.Instance.GetCurrentTileForUnit(unitModel));
  }
	
	// Update is called once per frame
	void Update() {
    // Make sure the unit's always on top of the tile it's on
    if (!startedMoving) {
      // Keeps the unit at the height of its tile, so it follows elevation changes. The flag is
      // cleared every frame, so only the frame on which `UpdatePosition` ran is skipped.
      transform.position = new Vector3(transform.position.x, currentTile.transform.position.y, transform.position.z);
    }

    startedMoving = false;
  }

  /// <summary>
  /// Called before Start, because at the time of Start, recently instantiated 
  /// prefabs are not yet initialized 
  /// </summary>
  public void Init() {
    if (AIModule != null && unitModel.AIOptions != null) {
      AIModule.SetOptions(unitModel.AIOptions);
    }
  }

  //
  // Getters setters and basic
  //
  public string GetName() {
    return unitModel.Name;
  }

  public int GetPlayerNumber() {
    return unitModel.PlayerNumber;
  }

  public int GetHP() {
    return unitModel.HP;
  }

  public int GetHPCap() {
    return unitModel.HPCap;
  }
  public void PrepareForNewTurn() {
    // The primary range is refreshed after charging because a skill's range can depend on charge,
    // as in `SkillLowerTile`.
    PrimarySkill.IncrementCharge();
    PrimarySkill.SetRange();
    SecondarySkill.IncrementCharge();
    PrimarySkill.UsedThisTurn = false;
    SecondarySkill.UsedThisTurn = false;
    MovedThisTurn = false;
  }

  public void TidyUpAfterTurn() {
    PrimarySkill.UsedThisTurn = false;
    SecondarySkill.UsedThisTurn = false;
    MovedThisTurn = false;
  }

  /// <summary>
  /// This is called after movement and after fire.
  /// It takes care of other routine parts that's required after a move/attack
  /// like checking the win condition, check turn end condition, moving the
  /// cursor automatically...
  /// </summary>
  public void UsedAction() {
    PlayerManager.Instance.CheckWinCondition();
    PlayerManager.Instance.CheckEndTurnCondition();

    // Move cursor back to the currently selected unit
    if (PlayerManager.Instance.currentPlayerIndex == 0 && !PlayerManager.Instance.gameOver) {
      UnitMain cursor = MapMain.Instance.cursor.GetComponent<UnitMain>();
      cursor.JumpToTile(GetCurrentTile());
      MapMain.Instance.HandleClickedTile(MapMain.Instance.GetTileAtCursor());
      MapMain.Instance.DisplayInfoAtCursor();
    }
  }

  public void UsedSkill() {
    UsedAction();
  }

  public bool CanMove() {
    return (!MovedThisTurn);
  }

  /// <summary>
  /// Marking every action as used makes `IsDone` true regardless of remaining charge.
  /// </summary>
  public void SetDone() {
    MovedThisTurn = true;
    PrimarySkill.UsedThisTurn = true;
    SecondarySkill.UsedThisTurn = true;
    PlayerManager.Instance.CheckEndTurnCondition();
  }

  public bool IsDone() {
    // A skill counts as spent if it was used or cannot be used now. A move always has to be made
    // or skipped via `SetDone`.
    return (MovedThisTurn && (PrimarySkill.UsedThisTurn || !PrimarySkill.CanBeUsed()) && (SecondarySkill.UsedThisTurn || !SecondarySkill.CanBeUsed()));
  }
  
  //
  // Display details and Moving 
  //
  /// <summary>
  /// Displays the unit's alteratives in the area, such as moveoptions and/or
  /// targets
  /// </summary>
  public void DisplayDetailsOnMap() {
    AIPatroller patroller = GetComponent<AIPatroller>();
    if (patroller != null) {
      patroller.PreviewMoveSkillOptions();
    } else { 
      MapMain.Instance.pathing.PreviewAllOptions(currentTile, movementRange, PrimarySkill.range);
    }    
  }

  /// <summary>
  /// Get this unit's move options with its original movement range.
  /// </summary>
  public Dictionary<TileModel, MoveOption> GetMoveOptions() {
    return GetMoveOptions(movementRange);
  }

  /// <summary>
  /// Get this unit's move options based on a custom movement range.
  /// </summary>
  public Dictionary<TileModel, MoveOption> GetMoveOptions(int range) {
    MapMain.Instance.pathing.CalculateMoveOptions(GetCurrentTile(), range);
    // Returns the pathing's shared dictionary, which the next calculation overwrites.
    return MapMain.Instance.pathing.moveOptions;
  }

  /// <summary>
  /// Moves the unit to a given tile (only x and z)
  /// </summary>
  public void JumpToTile(GameObject tile) {
    JumpToTile(tile, true);
  }

  /// <summary>
  /// Moves the unit to a given tile (only x and z) with an option to animate or not
  /// </summary>
  public void JumpToTile(GameObject tile, bool animated) {
    JumpToTile(tile, animated, false);
  }

  /// <summary>
  /// Moves the unit to a given tile (only x and z) with an option to animate or not
  /// as well as playing the unit's audio source during
  /// </summary>
  public void JumpToTile(GameObject tile, bool animated, bool playSound) {
    // Only the model position is set here. `UpdatePosition` then resolves the tile from the model.
    TileModel tileModel = tile.GetComponent<TileMain>().tileModel;
    unitModel.PosX = tileModel.PosX;
    unitModel.PosZ = tileModel.PosZ;
    if (playSound) {
      audioSource.Play();
    }
    UpdatePosition(animated);
  }

  /// <summary>
  /// Moves the unit in a given direction
  /// </summary>
  public void Move(Pathing.Direction direction) {
    Move(direction, true);
  }

  public void Move(Pathing.Direction direction, bool animated) {
    // An unrecognised direction changes nothing, but the sound still plays and the position is
    // refreshed.
    if (direction == Pathing.Direction.Up) {
      FaceRight();
      unitModel.PosZ++;
    } else if (direction == Pathing.Direction.Down) {
      FaceLeft();
      unitModel.PosZ--;
    } else if (direction == Pathing.Direction.Left) {
      FaceLeft();
      unitModel.PosX--;
    } else if (direction == Pathing.Direction.Right) {
      FaceRight();
      unitModel.PosX++;
    } 

    audioSource.Play();
    UpdatePosition(animated);
  }

  public void MoveSequence(List<Pathing.Direction> sequence) {
    StartCoroutine(MoveCoroutine(sequence));
  }

  public IEnumerator MoveCoroutine(List<Pathing.Direction> sequence) {
    if (sequence != null) {
      // Set before animating, so `CanMove` is already false while the steps play.
      MovedThisTurn = true;

      // Animate the move
      yield return StartCoroutine(AnimateSequence(sequence));

      UsedAction();
    } else {
      Debug.Log("Sequence is null!");
    }
  }

  IEnumerator AnimateSequence(List<Pathing.Direction> sequence) {
    SetAnimationParam("isMoving", true);

    foreach (Pathing.Direction direction in sequence) {
      Move(direction);
      yield return new WaitForSeconds(moveTime);
    }

    // Update the cursor
    SetAnimationParam("isMoving", false);
    isAimingMove = false;
    MapMain.Instance.DisplayInfoAtCursor();
    PlayerManager.Instance.CheckWinCondition();
  }

  public void FaceLeft() {
    // Facing is done by mirroring the x scale.
    transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
  }

  public void FaceRight() {
    transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
  }

  public void FaceTile(GameObject tile) {
    Vector2 tileIndex = tile.GetComponent<TileMain>().GetIndex();
    Vector2 index = GetIndex();
    // Compares x+y sums. For example, a unit at (2,3) and a tile at (1,3) give 4 < 5, so the unit
    // faces left.
    if (tileIndex.x + tileIndex.y < index.x + index.y) {
      FaceLeft();
    } else {
      FaceRight();
    }
  }

  public void SetCurrentTile(GameObject tile) {
    currentTile = tile;
    tile.GetComponent<TileMain>().EmitRipple();
  }

  public GameObject GetCurrentTile() {
    return currentTile;
  }

  public Vector2 GetIndex() {
    return new Vector2(unitModel.PosX, unitModel.PosZ);
  }

  /// <summary>
  /// Updates the position of this unit and of the cursor if they're at the
  /// same position
  /// </summary>
  public void UpdatePosition() {
    UpdatePosition(true);
  }

  public void UpdatePosition(bool animated) {
    SetCurrentTile(MapMain.Instance.GetCurrentTileForUnit(unitModel));
    // Grid indices map one to one onto world x and z.
    Vector3 newPosition = new Vector3(unitModel.PosX, currentTile.transform.position.y, unitModel.PosZ);

    // Stops an earlier translation so two coroutines don't move the same transform.
    if (updatePositionCoroutine != null) {
      StopCoroutine(updatePositionCoroutine);
    }

    if (animated) {
      updatePositionCoroutine = AnimCoroutines.Translate(transform, newPosition, moveTime);
      StartCoroutine(updatePositionCoroutine);
    } else {
      transform.position = newPosition;
    }

    startedMoving = true;
  }

  public void SetSelected(bool selected) {
    isSelected = selected;
  }

  public void SetAnimationParam(string param, bool state) {
    if (animator != null) {
      animator.SetBool(param, state);
    }
  }

  //
  // Skills
  //
  public void UsePrimarySkill() {
    PrimarySkill.Initiate();
  }

  public void UseSecondarySkill() {
    SecondarySkill.Initiate();
  }

  //
  // AI
  //
  public IEnumerator ActAutonomously() {
    yield return StartCoroutine(AIModule.Execute());
  }

  // Die on triggering the waterline
  void OnTriggerEnter(Collider other) {
    if (other.CompareTag("Waterline")) {
      PlayerManager.Instance.UnitDied(gameObject);
    }
  }

  public void TakeDamage(int damage) {
    UIMain.Instance.Flash();
    Camera.main.GetComponent<CameraShake>().Shake(1, 20, 5);
    animator.SetTrigger("tookDamage");
    SoundSystem.PlayUnitHitSound();
    // HP may go below zero. Any value of 0 or less triggers death.
    unitModel.HP -= damage;

    if (unitModel.HP <= 0) {
      PlayerManager.Instance.UnitDied(gameObject);
    }

    UIMain.Instance.Refresh();
  }
}
