/*
 * Drives one level: it scrolls the map left each physics step, switches between fast and slow
 * speed on Shift, and opens and closes the pause menu on Escape. It reloads or advances the scene
 * when Edge or NextLevel raise their Global flags. It also counts Status-tagged overlaps to keep
 * Global.banChange set. Start resets the static Global state, which otherwise carries across scene
 * loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

//游戏进程统一管理

public class GmaeManager : MonoBehaviour
{
    public GameObject character;

    public Rigidbody2D map;

    public GameObject nextLevel;

    public GameObject gameMenu;
    Animator menuAnim;
    bool isMenu;
    bool isPass;

    public Animator transition;

    [Header("关卡数量")]
    public int levelMax;
    int random;
    int statusIn;

    // Start is called before the first frame update
    void Start()
    {
        menuAnim = gameMenu.GetComponent<Animator>();
        isMenu = false;
        // isPass is false while a menu animation runs, so Escape and ResumeGame are ignored until
        // Menu finishes.
        isPass = true;

        Global.worldSpeed = Global.slowWorldSpeed;
        Global.gameOver = false;
        Global.nextLevel = false;
        Global.banChange = false;
    }

    private void FixedUpdate()
    {
        // Moves the map rather than the player, so the world scrolls left at worldSpeed units per
        // second.
        map.MovePosition(map.position + Vector2.left * Global.worldSpeed * Time.fixedDeltaTime);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift))
        {
            Global.worldSpeed = Global.fastWorldSpeed;
            Global.banChange = true;
        }

        if (Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.RightShift))
        {
            Global.worldSpeed = Global.slowWorldSpeed;
            // Releasing Shift lifts the ban only if no Status object still overlaps.
            Global.banChange = statusIn > 0;
        }

        if (isPass && Input.GetKeyDown(KeyCode.Escape))
        {
            isPass = false;
            isMenu = !isMenu;
            StartCoroutine(Menu(isMenu));
        }
        Debug.Log(isMenu);

        if (Global.gameOver)
        {
            GameOver();
        }
        if (Global.nextLevel)
        {
            NextLevel();
        }
    }

    //游戏结束
    void GameOver()
    {
        Global.gameOver = false;
        SceneManager.UnloadSceneAsync(SceneManager.GetSceneByName(SceneManager.GetActiveScene().name));

        // Reloads the same build index, which restarts the level.
        StartCoroutine(LoadLevel(SceneManager.GetActiveScene().buildIndex));
    }

    //通行下一关
    void NextLevel()
    {
        Global.nextLevel = false;
        SceneManager.UnloadSceneAsync(SceneManager.GetSceneByName(SceneManager.GetActiveScene().name));

        // With levelMax 3, scenes 0 and 1 advance to the next index and scene 2 wraps to 0.
        if (SceneManager.GetActiveScene().buildIndex < levelMax - 1)
        {
            StartCoroutine(LoadLevel(SceneManager.GetActiveScene().buildIndex + 1));
        }
        else
        {
            StartCoroutine(LoadLevel(0));
        }
    }

    public void ResumeGame()
    {
        if (isPass)
        {
            isPass = false;
            isMenu = false;
            StartCoroutine(Menu(isMenu));
        }
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void OnPause()
    {
        Time.timeScale = 0f;
    }

    IEnumerator LoadLevel(int levelIndex)
    {
        transition.SetTrigger("Start");

        // Gives the transition animation one second of scaled time before the scene loads.
        yield return new WaitForSeconds(1f);

        SceneManager.LoadScene(levelIndex);
    }

    IEnumerator Menu(bool isMenu)
    {
        if (isMenu)
        {
            gameMenu.SetActive(true);
            menuAnim.SetBool("Start", true);
            menuAnim.SetBool("End", false);
            // The wait runs before timeScale drops to 0, because scaled waits do not advance at
            // timeScale 0.
            yield return new WaitForSeconds(0.25f);
            Time.timeScale = 0f;
        }
        else
        {
            // timeScale is restored first so that the following scaled wait can finish.
            Time.timeScale = 1f;
            menuAnim.SetBool("Start", false);
            menuAnim.SetBool("End", true);
            yield return new WaitForSeconds(0.25f);
            gameMenu.SetActive(false);
        }
        isPass = true;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Status")
        {
            // Any "Status"-tagged object touching this trigger blocks form changes until the last
            // one leaves.
            statusIn++;
            Global.banChange = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Status")
        {
            // The count is decremented before the compare, so the ban clears only when it reaches
            // 0.
            Global.banChange = --statusIn > 0;
        }
    }
}
