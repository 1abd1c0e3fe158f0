using UnityEngine;
using System.Collections;

/// <summary>
/// Code that handles player movement in 3D space.
/// This isn't hard coded or anything that requires a player, so it can make do for many other things. It's one of the coolest tricks under the hood.
/// </summary>
public class Movement : MonoBehaviour
{
    #region Variables

    private static Movement privInstance;

    /// <summary>
    /// Gets the static instance.
    /// This creates the instance automatically if it does not exist.
    /// </summary>
    public static Movement instance
    {
        get
        {
            if (privInstance == null)
                privInstance = FindObjectOfType(typeof (Movement)) as Movement;
            if (privInstance == null)
            {
                var createMe = new GameObject("Movement");
                privInstance = createMe.AddComponent(typeof (Movement)) as Movement;
            }

            return privInstance;
        }
    }
    
    /// <summary>
    /// A list of references to every recordable object on the map.
    /// </summary>
    private RecordableObject[] RecordableObjects;

    #region Movement Variables

    /// <summary>
    /// 0=Deactivated
    /// 1=North
    /// 2=East
    /// 3=South
    /// 4=West
    /// This is synced with the player's facing from within SetFacing().
    /// </summary>
    public int facing { get; set; }

    /// <summary>
    /// How many degrees the camera tilts when looking down.
    /// </summary>
    public int lookAngle = 45;

    /// <summary>
    /// How darned big are our collision blocks gosh dang it?
    /// </summary>
    public float gridSize { get; set; }

    /// <summary>
    /// While the player's transform is lerping to a new position, isMoving = true.
    /// </summary>
    public bool isMoving { get; set; }

    /// <summary>
    /// How fast the player travels via script when using Move().
    /// </summary>
    public float moveSpeed = 18f;

    /// <summary>
    /// Is the player looking down at their feet?
    /// </summary>
    public bool lookingDown { get; set; }

    /// <summary>
    /// How fast the player travels via script when using Run().
    /// </summary>
    public float runSpeed = 22f;

    /// <summary>
    /// How much time the player spends coming to a stop when stepping.
    /// </summary>
    public float stepPauseDuration = .15f;

    /// <summary>
    /// How much time the player spends coming to a stop when stepping while encumbered.
    /// </summary>
    public float stepPauseDurationEncumbered = 1.0f;

    /// <summary>
    /// How fast the player turns to look down.
    /// </summary>
    public float turnSpeed = 2.5f;

    public BoxCollider thisBoxCollider { get; set; } // The player's box collider.
    #endregion

    #region Audio Variables

    /// <summary>
    /// Number of the next footstep to use (footsteps alternate).
    /// </summary>
    private int footstepIndex = 1;

    /// <summary>
    /// Footstep sounds, set in the inspector.
    /// </summary>
    public AudioClip soundFootstep1;
    /// <summary>
    /// Footstep sounds, set in the inspector.
    /// </summary>
    public AudioClip soundFootstep2;
    /// <summary>
    /// Footstep sounds, set in the inspector.
    /// </summary>
    public AudioClip soundFootstep3;
    /// <summary>
    /// Footstep sounds, set in the inspector.
    /// </summary>
    public AudioClip soundFootstep4;

    #endregion

    #endregion

    /// <summary>
    /// Move(Direction.Forward) to step forward, any other direction to step back.
    /// </summary>
    public IEnumerator Move(Core.Direction direction)
    {
        // All three guards must hold or the step is skipped; isMoving blocks a second coroutine
        // from starting while one is still lerping.
        if (!isMoving && Core.instance.movementEnabled && !lookingDown)
        {
            // Raycast hit structure for wall detection.
            var hit = new RaycastHit();
            // Temp layer mask so wallcheck doesn't hit the player.
            var tempLayerMask = (1 << LayerMask.NameToLayer("Obstacle"));

            // Cast wall-detection rays.
            if (!Physics.Raycast(new Vector3(Player.instance.MyTransform.position.x, 1, Player.instance.MyTransform.position.z), (direction == Core.Direction.Forward ? Player.instance.MyTransform.forward : -Player.instance.MyTransform.forward), out hit, gridSize, tempLayerMask))
            {
                // Look for and note, standing on a pressure plate (and stepping off).
                if (Player.instance.standingOnPressurePlate.Length > 0)
                {
                    // A plate is released before the party leaves its square, matched by globalId
                    // against every recordable object gathered in Awake.
                    foreach (RecordableObject tempObject in RecordableObjects)
                    {
                        if (tempObject.globalId == Player.instance.standingOnPressurePlate)
                            tempObject.GetComponent<PressurePlate>().StepOff();
                    }
                }

                // Play footstep sound.
                PlayFootstep();

                // Setup variables for lerp.
                Vector3 startPosition = Vector3.zero, endPosition = Vector3.zero;
                float time = 0;

                // Store the player's posisiton before stepping.
                startPosition = Player.instance.MyTransform.position;

                // Figure out which direction we're going, and add it to the x or z of the current position.
                switch (facing)
                {
                    case 1:
                        endPosition = new Vector3(startPosition.x, startPosition.y, startPosition.z + (direction == Core.Direction.Forward ? gridSize : -gridSize));
                        break;
                    case 2:
                        endPosition = new Vector3(startPosition.x + (direction == Core.Direction.Forward ? gridSize : -gridSize), startPosition.y, startPosition.z);
                        break;
                    case 3:
                        endPosition = new Vector3(startPosition.x, startPosition.y, startPosition.z + (direction == Core.Direction.Forward ? -gridSize : gridSize));
                        break;
                    case 4:
                        endPosition = new Vector3(startPosition.x + (direction == Core.Direction.Forward ? -gridSize : gridSize), startPosition.y, startPosition.z);
                        break;

                }

                // Enable moving status while travelling.
                isMoving = true;

                // Get a reference to the move indicator, if we don't already have one.
                if (thisBoxCollider == null)
                    thisBoxCollider = Player.instance.gameObject.GetComponent<BoxCollider>();

                // Turn off the player's collision block while moving.
                Player.instance.BroadcastMessage("DisableBlockCollider", SendMessageOptions.DontRequireReceiver);


                // Move.
                while (time <= 1 + (Party.instance.partyOverloaded ? stepPauseDurationEncumbered : stepPauseDuration))
                {
                    // Set lerp time.
                    time += Time.deltaTime * (moveSpeed / gridSize);

                    // Lerp position!
                    Player.instance.MyTransform.position = Vector3.Lerp(startPosition, endPosition, Mathf.SmoothStep(0f, 1f, time));

                    // Lerp box collider (to endposition plus a tiny bit) for overlap handling.
                    thisBoxCollider.center = Vector3.Lerp(new Vector3(0f, 0f, (direction == Core.Direction.Forward ? Movement.instance.gridSize : -Movement.instance.gridSize)), Vector3.zero, Mathf.SmoothStep(0f, 1f, time));

                    // Wait for frame(update) rate
                    yield return null;
                }

                // Turn the player's collision block back on.
                Player.instance.BroadcastMessage("EnableBlockCollider", SendMessageOptions.DontRequireReceiver);

                // Make sure we're done moving.
                isMoving = false;
            }
            else
            {
                // There's something in the way, so proceed through script.
                // Check for stairs.
                if (hit.collider.gameObject.tag == "Stairs")
                    hit.collider.gameObject.GetComponent<Stairs>().CallTriggered();
            }
        }

        // Enable automap for new squares.
        ProcessAutomap();

        yield return 0;

    }

    ///
    /// Internal Functions
    ///

    /// <summary>
    /// Gather references to the recordable objects on the map.
    /// </summary>
    private void Awake()
    {
        // Collected once; recordable objects created later are not seen by Move, Run or Strafe.
        RecordableObjects = FindObjectsOfType(typeof (RecordableObject)) as RecordableObject[];
    }

    /// <summary>
    /// Turn on automap tiles that we've stepped on, by checking for the automap tile above us. Reposition the automap camera.
    /// </summary>
    private void ProcessAutomap()
    {
        // Look above where we're standing to enable the automap.
        RaycastHit hit = new RaycastHit();
        // The roof tile above the square is found by casting up to two squares high.
        if (Physics.Raycast(Player.instance.MyTransform.position, Player.instance.MyTransform.up, out hit, gridSize * 2))
        {
            // There's something above.
            if (hit.collider.name.Contains("Roof"))
            {
                // It's a roof.
                AutomapTile tempAutomap = hit.collider.gameObject.GetComponent<AutomapTile>();
                // tileID is recorded once, so legend markers are instantiated only on the first
                // visit to a square.
                if (!Location.instance.AutomapTiles.Contains(tempAutomap.tileID))
                {
                    // We haven't seen this square before. Add it to the list, enable it, and instantiate extra things for it.
                    Location.instance.AutomapTiles.Add(tempAutomap.tileID);
                    hit.collider.gameObject.layer = 10;

                    if (tempAutomap.isConduit)
                        Instantiate(Location.instance.AutomapLegendConduit, new Vector3(hit.collider.gameObject.transform.position.x, hit.collider.gameObject.transform.position.y + 10, hit.collider.gameObject.transform.position.z), Quaternion.identity);
                    if (tempAutomap.isUp)
                        Instantiate(Location.instance.AutomapLegendUp, new Vector3(hit.collider.gameObject.transform.position.x, hit.collider.gameObject.transform.position.y + 10, hit.collider.gameObject.transform.position.z), Quaternion.identity);
                    if (tempAutomap.isDown)
                        Instantiate(Location.instance.AutomapLegendDown, new Vector3(hit.collider.gameObject.transform.position.x, hit.collider.gameObject.transform.position.y + 10, hit.collider.gameObject.transform.position.z), Quaternion.identity);
                    if (tempAutomap.isNorthPointDown)
                        Instantiate(Location.instance.AutomapLegendNorth, new Vector3(hit.collider.gameObject.transform.position.x, hit.collider.gameObject.transform.position.y + 10, hit.collider.gameObject.transform.position.z), Quaternion.identity);
                    if (tempAutomap.isSouthPointUp)
                        Instantiate(Location.instance.AutomapLegendSouth, new Vector3(hit.collider.gameObject.transform.position.x, hit.collider.gameObject.transform.position.y + 10, hit.collider.gameObject.transform.position.z), Quaternion.identity);
                    if (tempAutomap.isEastPointLeft)
                        Instantiate(Location.instance.AutomapLegendEast, new Vector3(hit.collider.gameObject.transform.position.x, hit.collider.gameObject.transform.position.y + 10, hit.collider.gameObject.transform.position.z), Quaternion.identity);
                    if (tempAutomap.isWestPointRight)
                        Instantiate(Location.instance.AutomapLegendWest, new Vector3(hit.collider.gameObject.transform.position.x, hit.collider.gameObject.transform.position.y + 10, hit.collider.gameObject.transform.position.z), Quaternion.identity);
                }
            }
        }
        // Called whether or not a new tile was found.
        Location.instance.RepositionAutomapCamera();
    }

    /// <summary>
    /// Determine how big a square on the grid is, by measuring between the spawn point and its facing marker.
    /// Also initialize facing and other variables.
    /// </summary>
    void Start()
    {
        // gridSize is the distance between the spawn marker SP<n> and its facing marker SPF<n>; a
        // spawn whose markers are 10 units apart gives 10-unit squares. Both markers must exist or
        // Find returns null and this throws.
        gridSize = Vector3.Distance(GameObject.Find("SP" + Core.instance.destinationSpawn).transform.position, GameObject.Find("SPF" + Core.instance.destinationSpawn).transform.position);
        lookingDown = false;
        // facing must be set before any move, since it selects the axis of travel.
        SetFacing();
        
        ProcessAutomap();
    }

    /// <summary>
    /// Run() for full-speed forward movement.
    /// </summary>
    public IEnumerator Run()
    {
        bool cancelRun = false;
        // The global cancel flag is cleared at the start so a stale request from an earlier run
        // does not stop this one at once.
        Core.instance.cancelRun = false;

        // Too heavily loaded to run.
        if (!isMoving && Party.instance.isCarryingBlock)
            Player.instance.asSfx.PlayOneShot(Player.instance.soundPlayerExhausted);
        else if (!isMoving && Core.instance.movementEnabled && Party.instance.enduranceRemain > 0 && !lookingDown)
        {
            // Temp layer mask so wallcheck doesn't hit the player.
            LayerMask tempLayerMask = (1 << LayerMask.NameToLayer("Obstacle"));

            // Each square run costs one endurance point; the loop ends at zero, at a wall, or on a
            // cancel request.
            while (!cancelRun && Party.instance.enduranceRemain > 0)
            {
                isMoving = true;

                // Raycast hit structure for wall detection.
                var hit = new RaycastHit();

                // Check if there's a wall ahead.
                if (!Physics.Raycast(new Vector3(Player.instance.MyTransform.position.x, 1, Player.instance.MyTransform.position.z), Player.instance.MyTransform.forward, out hit, gridSize, tempLayerMask))
                {
                    // Look for and note, standing on a pressure plate (and stepping off).
                    if (Player.instance.standingOnPressurePlate.Length > 0)
                    {
                        foreach (RecordableObject tempObject in RecordableObjects)
                        {
                            if (tempObject.globalId == Player.instance.standingOnPressurePlate)
                                tempObject.GetComponent<PressurePlate>().StepOff();
                        }
                    }

                    // Play footstep sound.
                    PlayFootstep();

                    // Setup variables for lerp.
                    Vector3 startPosition = Vector3.zero, endPosition = Vector3.zero;
                    float time = 0;

                    // Store the player's posisiton before moving.
                    startPosition = Player.instance.MyTransform.position;

                    // Figure out which direction we're going, and add it to the x or z of the current position.
                    switch (facing)
                    {
                        case 1:
                            endPosition = new Vector3(startPosition.x, startPosition.y, startPosition.z + gridSize);
                            break;
                        case 2:
                            endPosition = new Vector3(startPosition.x + gridSize, startPosition.y, startPosition.z);
                            break;
                        case 3:
                            endPosition = new Vector3(startPosition.x, startPosition.y, startPosition.z - gridSize);
                            break;
                        case 4:
                            endPosition = new Vector3(startPosition.x - gridSize, startPosition.y, startPosition.z);
                            break;

                    }

                    if (thisBoxCollider == null)
                        thisBoxCollider = Player.instance.gameObject.GetComponent<BoxCollider>();

                    // Move.
                    while (time <= 1)
                    {
                        // Set lerp time.
                        time += Time.deltaTime * (runSpeed / gridSize);

                        // Lerp position!
                        Player.instance.MyTransform.position = Vector3.Lerp(startPosition, endPosition, Mathf.SmoothStep(0f, 1f, time));

                        // Lerp box collider (to endposition plus a tiny bit) for overlap handling.
                        thisBoxCollider.center = Vector3.Lerp(new Vector3(0f, 0f, Movement.instance.gridSize), Vector3.zero, Mathf.SmoothStep(0f, 1f, time));

                        yield return null;
                    }

                    // Reduce endurance
                    Party.instance.enduranceRemain--;
                    // Exhaustion plays only on the exact drop to zero, not on every later attempt.
                    if (Party.instance.enduranceRemain == 0)
                        Player.instance.asSfx.PlayOneShot(Player.instance.soundPlayerExhausted);
                }
                else
                {
                    // There is a wall ahead.
                    cancelRun = true;
                }

                // Make sure we're done moving.
                isMoving = false;

                // Enable automap for new squares.
                ProcessAutomap();

                // Cancel run if needed
                if (Core.instance.cancelRun)
                {
                    Core.instance.cancelRun = false;
                    break;
                }
            }
        }

        yield return 0;
    }

    /// <summary>
    /// Play a footstep sound! (Cycling through four different wave files!)
    /// </summary>
    public void PlayFootstep()
    {
        switch (footstepIndex)
        {
            case 1:
                Player.instance.asSfx.PlayOneShot(soundFootstep1);
                break;
            case 2:
                Player.instance.asSfx.PlayOneShot(soundFootstep2);
                break;
            case 3:
                Player.instance.asSfx.PlayOneShot(soundFootstep3);
                break;
            case 4:
                Player.instance.asSfx.PlayOneShot(soundFootstep4);
                break;
        }
        // Cycles 1,2,3,4,1; a set of four clips is assumed.
        footstepIndex++;
        if (footstepIndex == 5)
            footstepIndex = 1;
    }

    /// <summary>
    /// SetFacing() forces facing to an angle.
    /// </summary>
    public void SetFacing()
    {
        Vector3 facingAngles = Player.instance.MyTransform.eulerAngles;
        // Euler y is rounded to the nearest whole degree, 360 counting as 0; only exact 0, 90, 180
        // and 270 update facing, any other angle leaves it unchanged.
        int yAngle = Mathf.RoundToInt(facingAngles.y) % 360; // From 0 to 355 in 90 degree increases
        switch (yAngle)
        {
            case 0:
                facing = 1;
                break;
            case 90:
                facing = 2;
                break;
            case 180:
                facing = 3;
                break;
            case 270:
                facing = 4;
                break;
        }
        UpdateCompassMarker();
    }

    /// <summary>
    /// Strafe(Direction.Left/Right) to strafe
    /// </summary>
    public IEnumerator Strafe(Core.Direction direction)
    {

        if (!isMoving && Core.instance.movementEnabled && !lookingDown)
        {
            // Raycast hit structure for wall detection.
            var hit = new RaycastHit();

            // Temp layer mask so wallcheck doesn't hit the player.
            var tempLayerMask = (1 << LayerMask.NameToLayer("Obstacle"));

            // Cast wall-detection rays.
            if (!Physics.Raycast(new Vector3(Player.instance.MyTransform.position.x, 1, Player.instance.MyTransform.position.z), (direction == Core.Direction.Left ? -Player.instance.MyTransform.right : Player.instance.MyTransform.right), out hit, gridSize, tempLayerMask))
            {
                // Look for and note, standing on a pressure plate (and stepping off).
                if (Player.instance.standingOnPressurePlate.Length > 0)
                {
                    foreach (RecordableObject tempObject in RecordableObjects)
                    {
                        if (tempObject.globalId == Player.instance.standingOnPressurePlate)
                            tempObject.GetComponent<PressurePlate>().StepOff();
                    }
                }

                // Play footstep sound.
                PlayFootstep();

                // Setup variables for lerp.
                Vector3 startPosition = Vector3.zero, endPosition = Vector3.zero;
                float time = 0;

                // Store the player's posisiton before stepping.
                startPosition = Player.instance.MyTransform.position;

                // Figure out which direction we're going, and add it to the x or z of the current position.
                switch (facing)
                {
                    // Facing 1 (north, +z) strafes right along +x; the other cases rotate that
                    // rule a quarter turn each.
                    case 1:
                        endPosition = new Vector3(startPosition.x + (direction == Core.Direction.Left ? -gridSize : gridSize), startPosition.y, startPosition.z);
                        break;
                    case 2:
                        endPosition = new Vector3(startPosition.x, startPosition.y, startPosition.z + (direction == Core.Direction.Left ? gridSize : -gridSize));
                        break;
                    case 3:
                        endPosition = new Vector3(startPosition.x + (direction == Core.Direction.Left ? gridSize : -gridSize), startPosition.y, startPosition.z);
                        break;
                    case 4:
                        endPosition = new Vector3(startPosition.x, startPosition.y, startPosition.z + (direction == Core.Direction.Left ? -gridSize : gridSize));
                        break;
                }

                // Enable moving status while travelling.
                isMoving = true;

                // Get a reference to the move indicator, if we don't already have one.
                if (thisBoxCollider == null)
                    thisBoxCollider = Player.instance.gameObject.GetComponent<BoxCollider>();

                // Turn off the player's collision block while moving.
                Player.instance.BroadcastMessage("DisableBlockCollider", SendMessageOptions.DontRequireReceiver);

                // Move.
                while (time <= 1 + (Party.instance.partyOverloaded ? stepPauseDurationEncumbered : stepPauseDuration))
                {
                    // Set lerp time.
                    time += Time.deltaTime * (moveSpeed / gridSize);

                    // Lerp position!
                    Player.instance.MyTransform.position = Vector3.Lerp(startPosition, endPosition, Mathf.SmoothStep(0f, 1f, time));

                    // Lerp box collider (to endposition plus a tiny bit) for overlap handling.
                    thisBoxCollider.center = Vector3.Lerp(new Vector3((direction == Core.Direction.Left ? -Movement.instance.gridSize : Movement.instance.gridSize), 0f, 0f), Vector3.zero, Mathf.SmoothStep(0f, 1f, time));

                    // Wait for frame(update) rate
                    yield return null;
                }

                // Turn the player's collision block back on.
                Player.instance.BroadcastMessage("EnableBlockCollider", SendMessageOptions.DontRequireReceiver);

                // Make sure we're done moving.
                isMoving = false;
            }
        }

        // Enable automap for new squares.
        ProcessAutomap();

        yield return 0;
    }

    /// <summary>
    /// Swap player between looking at floor or forward.
    /// </summary>
    public IEnumerator ToggleLook()
    {
        // Looking back up is allowed even when movement is disabled, so the player can never be
        // stuck looking down.
        if (!isMoving && (Core.instance.movementEnabled || lookingDown))
        {

            // Set up lerp loop
            float time = 0;
            // isMoving doubles as a lock, so stepping and turning are refused while the camera
            // tilts.
            isMoving = true;
            Quaternion startRotation = Camera.main.transform.rotation;

            // Rotate camera
            if (lookingDown)
            {
                // The rotation is applied at once to read the target, then the lerp starts from
                // the saved start so there is no visible jump.
                Camera.main.transform.Rotate(-lookAngle, 0, 0);
                lookingDown = false;
            }
            else
            {
                Camera.main.transform.Rotate(lookAngle, 0, 0);
                lookingDown = true;
            }
            Quaternion endRotation = Camera.main.transform.rotation;

            // Reset lerp loop time
            time = 0f;

            // Lerp loop
            while (time <= 1.0f)
            {
                // Turn in direction
                Camera.main.transform.rotation = Quaternion.Lerp(startRotation, endRotation, Mathf.SmoothStep(0f, 1f, time));

                // Increase time
                time += turnSpeed * Time.deltaTime;

                // Yield for frame
                yield return null;
            }

            // Done turning
            Camera.main.transform.rotation = endRotation;
            // Interface mode is switched only after the tilt has finished.
            isMoving = false;

            // Switch interface back to movement mode
            if (lookingDown)
                Core.instance.SetInterfaceMode("playingLookingDown");
            else
                Core.instance.SetInterfaceMode("playing");
        }
        yield return 0;
    }

    /// <summary>
    /// Turn(Direction.Left) or (Direction.Right) to turn 90 degrees.
    /// </summary>
    public IEnumerator Turn(Core.Direction direction)
    {
        // Turning is refused while standing on a plate if a block is carried or that plate is
        // weighed down.
        bool allowTurn = true;
        // Check for other stupid things on pressure plates
        if (Player.instance.standingOnPressurePlate.Length > 0)
        {
            if (Party.instance.isCarryingBlock)
                allowTurn = false;
            // Get references to RecordableObjects.
            var objects = FindObjectsOfType(typeof(RecordableObject)) as RecordableObject[];
            foreach (RecordableObject tempObject in objects)
            {
                if (tempObject.globalId == Player.instance.standingOnPressurePlate && tempObject.gameObject.GetComponent<PressurePlate>().isWeighedDown)
                    allowTurn = false;
            }
        }

        if (allowTurn)
        {
            if (!isMoving && Core.instance.movementEnabled && !lookingDown)
            {

                // Set up lerp loop
                float time = 0;
                var startRotation = Player.instance.MyTransform.rotation;

                // Rotate left or right
                if (direction == Core.Direction.Left)
                {
                    // facing wraps 1 to 4: turning left from 1 gives 4, turning right from 4 gives
                    // 1.
                    facing--;
                    if (facing < 1)
                        facing = 4;
                    Player.instance.MyTransform.Rotate(0, -90, 0);
                }
                else
                {
                    facing++;
                    if (facing > 4)
                        facing = 1;
                    Player.instance.MyTransform.Rotate(0, 90, 0);
                }

                var endRotation = Player.instance.MyTransform.rotation;

                // Enable lerping
                isMoving = true;

                // Reset lerp loop time
                time = 0f;

                // Lerp loop
                while (time <= 1.0f + stepPauseDuration)
                {
                    // Turn in direction
                    Player.instance.MyTransform.rotation = Quaternion.Lerp(startRotation, endRotation, Mathf.SmoothStep(0f, 1f, time));

                    // Increase time
                    time += turnSpeed * Time.deltaTime;

                    // Yield for frame
                    yield return null;
                }

                // Done turning
                Player.instance.MyTransform.rotation = endRotation;
                isMoving = false;
            }

            // Update compass position
            UpdateCompassMarker();
        }
        yield return 0;
    }

    /// <summary>
    /// Each time we turn 90 degrees, we're going to update the onscreen compass.
    /// </summary>
    public void UpdateCompassMarker()
    {
        // Facing 0 matches no case and leaves the compass sprite unchanged.
        switch (facing)
        {
            case 1:
                Core.instance.UIButtonGameStatus.GetComponent<UISprite>().spriteName = "arrow_game_n";
                break;
            case 2:
                Core.instance.UIButtonGameStatus.GetComponent<UISprite>().spriteName = "arrow_game_e";
                break;
            case 3:
                Core.instance.UIButtonGameStatus.GetComponent<UISprite>().spriteName = "arrow_game_s";
                break;
            case 4:
                Core.instance.UIButtonGameStatus.GetComponent<UISprite>().spriteName = "arrow_game_w";
                break;
        }
    }
}
