/*
 * Runs the world as a grid of screens. Each cell holds a randomly chosen minigame prefab, placed
 * one camera view apart, and the cells around the current one are spawned ahead of time. When the
 * active player leaves the view, Move stops that screen, shifts the camera and the location, and
 * spawns the new neighbors. Screens call back through the static instance to claim activePlayer,
 * to show tutorial text and, through HandOffScreen, to start the current screen once a player
 * reaches its home.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public enum Direction
{
    Up,
    Down,
    Left,
    Right,
}

public class GameController : MonoBehaviour
{
    public static GameController instance;

    public Text tutorialText;

    public GameObject[] miniGames;
    /// <summary>
    /// The grid cell the camera is on. Cell (1, 0) is one view width to the right of the start.
    /// </summary>
    private Vector2Int currentLocation = new Vector2Int();
    /// <summary>
    /// Holds the current view's edges in world units from ComputeBounds: x is top, y is bottom, z
    /// is left and w is right.
    /// </summary>
    private Vector4 locationBounds = new Vector4();

    public GameObject activeScreen;
    public Dictionary<Vector2Int, GameObject> spawnedGames;

    public GameObject activePlayer;
    
    private void Awake()
    {
        instance = this;
        spawnedGames = new Dictionary<Vector2Int, GameObject>();
    }

    // Start is called before the first frame update
    void Start()
    {
        // The starting cell always uses prefab 0 and starts at once. Its HomeObject is destroyed,
        // so the start screen has no goal.
        Destroy(SpawnGame(Vector2Int.zero, true, 0).GetComponentInChildren<HomeObject>());
        ComputeBounds();
        PopulateMiniGames();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            print("Restarting");
            SceneManager.LoadScene(0);
        }
        
        if (activePlayer)
        {
            // The vertical and horizontal checks are separate, so crossing a corner can trigger
            // two moves in one frame.
            if (activePlayer.transform.position.y > locationBounds.x)
                Move(Direction.Up);
            
            else if (activePlayer.transform.position.y < locationBounds.y)
                Move(Direction.Down);
            
            if (activePlayer.transform.position.x < locationBounds.z)
                Move(Direction.Left);
            
            else if (activePlayer.transform.position.x > locationBounds.w)
                Move(Direction.Right);
        }
    }

    private GameObject SpawnGame(Vector2Int position, bool activate = false, int forceGame = -1)
    {
        var gameToSpawn = Random.Range(0, miniGames.Length);

        if (forceGame >= 0)
            gameToSpawn = forceGame;
        
        // For example, cell (1, -1) with a 10 by 17.78 view spawns at (17.78, -10, 0).
        var x = position.x * CameraController.instance.width;
        var y = position.y * CameraController.instance.height;
        var spawnPoint = new Vector3(x, y, 0);
        
        var spawnedGame = Instantiate(miniGames[gameToSpawn], spawnPoint, Quaternion.identity);
        // Dictionary.Add throws on a repeated key, so callers check spawnedGames first.
        spawnedGames.Add(position, spawnedGame);
        
        if (activate)
            spawnedGame.BroadcastMessage("StartGame", SendMessageOptions.DontRequireReceiver);
        else
            spawnedGame.BroadcastMessage("StopGame", SendMessageOptions.DontRequireReceiver);
        
        return spawnedGame;
    }
    
    private void PopulateMiniGames()
    {
        // Fills the 3 by 3 block around currentLocation and skips cells already spawned. From (0,
        // 0), the first call adds eight cells.
        for (var x = currentLocation.x - 1; x <= currentLocation.x + 1; ++x)
        {
            for (var y = currentLocation.y - 1; y <= currentLocation.y + 1; ++y)
            {
                var game = new Vector2Int(x, y);

                if (spawnedGames.ContainsKey(game))
                    continue;
                
                SpawnGame(game);
            }
        }
    }
    
    public void Move(Direction direction)
    {
        if (spawnedGames.ContainsKey(currentLocation))
            spawnedGames[currentLocation].BroadcastMessage("StopGame", SendMessageOptions.DontRequireReceiver);

        switch (direction)
        {
            case Direction.Up:
                CameraController.instance.MoveUp();
                currentLocation += new Vector2Int(0, 1);
                break;
            case Direction.Down:
                CameraController.instance.MoveDown();
                currentLocation += new Vector2Int(0, -1);
                break;
            case Direction.Left:
                CameraController.instance.MoveLeft();
                currentLocation += new Vector2Int(-1, 0);
                break;
            case Direction.Right:
                CameraController.instance.MoveRight();
                currentLocation += new Vector2Int(1, 0);
                break;
        }

        // Earlier PopulateMiniGames calls spawned all eight neighbors, so the cell just entered is
        // normally present.
        if (spawnedGames.ContainsKey(currentLocation))
            activeScreen = spawnedGames[currentLocation];

        ComputeBounds();
        PopulateMiniGames();
    }

    private void ComputeBounds()
    {
        // With height 10 and width 17.78 at cell (1, 0), the edges are top 5, bottom -5, left 8.89
        // and right 26.67.
        var cameraTop = currentLocation.y * CameraController.instance.height + CameraController.instance.height / 2;
        var cameraBot = currentLocation.y * CameraController.instance.height - CameraController.instance.height / 2;
        var cameraLeft = currentLocation.x * CameraController.instance.width - CameraController.instance.width / 2;
        var cameraRight = currentLocation.x * CameraController.instance.width + CameraController.instance.width / 2;
        locationBounds = new Vector4(cameraTop, cameraBot, cameraLeft, cameraRight);
    }

    public void HandOffScreen()
    {
        StartCoroutine(HandOffHandler());
    }

    private IEnumerator HandOffHandler()
    {
        // Waits one frame so that components destroyed during the hand-off, such as the reached
        // HomeObject, are gone before StartGame goes out.
        yield return null;
        spawnedGames[currentLocation].BroadcastMessage("StartGame", SendMessageOptions.DontRequireReceiver);
    }

    public void ShowTutorial(string text)
    {
        tutorialText.text = text;
    }
    
    public void ClearTutorial()
    {
        tutorialText.text = "";
    }
}
