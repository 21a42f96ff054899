/*
 * Runs a two-player game of connecting four stones on a 6-row, 7-column grid. Each mouse click is
 * raycast from the main camera, and the x position of the object it hits picks the column. The
 * current player's stone is stored at the next free row of that column, and a stone prefab is
 * spawned above it. CheckStone looks for a line of four through the new stone, and if there is
 * none, CheckAllSquares looks for a full board. Either result sets gameOver, so the next click
 * loads the title scene instead of placing a stone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Game_Controller : MonoBehaviour
{
    //盤面サイズ
    const int EMPTY = 0;
    /// <summary>
    /// Indexed [row, column]; each cell holds EMPTY, PLAYER1 or PLAYER2, and row 0 of each column
    /// is filled first.
    /// </summary>
    int[,] squares = new int[6, 7];
    /// <summary>
    /// Counts the stones in each column, which is also the row index the next stone in that column
    /// will take.
    /// </summary>
    int[] columnHeights = new int[7];
    const int PLAYER1 = 1;
    const int PLAYER2 = -1;
    //先行playr1
    int currentPlayer = PLAYER1;

    public GameObject Stone_Player1;
    public GameObject Stone_Player2;

    /// <summary>
    /// Found by name in Start and used only to turn the mouse position into a ray.
    /// </summary>
    Camera camera_object;
    RaycastHit hit;

    //連打対策ボタンの活性フラグ
    bool buttonEnabled = true;
    //待機タイム
    WaitForSeconds waitSecond = new WaitForSeconds(0.25f);

    //ターンの文字
    public Text turn;
    const string player1Turn = "Turn Player1";
    const string player2Turn = "Turn Player2";

    //勝った人
    public Text winner;
    const string player1Victory = "Winner Player1";
    const string player2Victory = "Winner Player2";
    const string Draw = "Draw";

    //勝利演出用フラグ
    bool gameOver = false;


    // Start is called before the first frame update
    void Start()
    {
        // The board must be cleared here, before any click can place a stone into it.
        turn.text = player1Turn;
        winner.text = null;
        camera_object = GameObject.Find("Main Camera").GetComponent<Camera>();
        InitializeSquares();
        DebugSquares();
        // Taken from this same GameObject; PlayOneShot on it plays sound1 after every placement.
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        //勝利後のクリックでタイトルへ戻る
        if (Input.GetMouseButtonDown(0) && gameOver)
        {
            // gameOver becomes true only inside CheckStone or CheckAllSquares, so this click path
            // opens only after a win or a draw.
            OnRestart();
        }

        //エラー対策
        //クリックして一定時間ボタン反応しない（連打対策）
        //勝ったらこの処理しない
        if (Input.GetMouseButtonDown(0) && gameOver == false)
        {
            //ボタン反応しない条件分岐
            if (!buttonEnabled)
            {
                // Clicks that arrive during the 0.25 second cooldown are dropped without any
                // raycast.
                return;
            }

            //入力をfalse（これからクリック判定を無効にする）
            buttonEnabled = false;
            //まつ時間呼び出し
            StartCoroutine(EnableButton());

            //クリック座標をscreenpointtorayでrayに変換
            if (Physics.Raycast(camera_object.ScreenPointToRay(Input.mousePosition), out hit))
            {
                //当たったところのx座標を数値化
                int i = (int)hit.collider.gameObject.transform.position.x;
                //x座標は1<=i<=7が有効盤面上值
                if (i >= 1 && i <= 7 && squares[5, i - 1] == EMPTY)
                {
                    // Both branches place the stone at the column's current height and then raise
                    // the height, so columnHeights[i - 1] - 1 afterwards is the row just filled.
                    if (currentPlayer == PLAYER1)
                    {
                        // The earlier test that squares[5, i - 1] is EMPTY keeps the column height
                        // below 6, so this row index stays in range. For example, clicking column
                        // x 3 with two stones already in it writes squares[2, 2].
                        squares[columnHeights[i - 1], i - 1] = PLAYER1;
                        columnHeights[i - 1]++;
                        // The clone is placed at x equal to the column number (1 to 7), which is
                        // the same x that the raycast reads back from a clicked object.
                        GameObject Stone_P1 = Instantiate(Stone_Player1);
                        Vector3 pos = Stone_P1.transform.position;
                        pos.x = i;
                        pos.y = 7;
                        pos.z = 0;
                        Stone_P1.transform.position = pos;
                        //音を鳴らす
                        audioSource.PlayOneShot(sound1);
                        //勝利判定
                        if (CheckStone(PLAYER1, i - 1, columnHeights[i - 1] - 1))
                        {
                            Debug.Log(player1Victory);
                            //勝利演出
                            winner.text = player1Victory;
                            turn.text = null;
                            // The cooldown coroutine started for this click still sets
                            // buttonEnabled back to true, but gameOver already shuts off placement
                            // in Update.
                            buttonEnabled = false;
                        }
                        else
                        {
                            //ドロー判定
                            if (CheckAllSquares())
                            {
                                Debug.Log(Draw);
                                winner.text = Draw;
                                turn.text = null;
                                buttonEnabled = false;
                            }
                            //プレイヤー変更
                            currentPlayer = PLAYER2;
                            turn.text = player2Turn;
                        }

                    }
                    else if (currentPlayer == PLAYER2)
                    {
                        squares[columnHeights[i - 1], i - 1] = PLAYER2;
                        columnHeights[i - 1]++;
                        GameObject Stone_P2 = Instantiate(Stone_Player2);
                        Vector3 pos = Stone_P2.transform.position;
                        pos.x = i;
                        pos.y = 7;
                        pos.z = 0;
                        Stone_P2.transform.position = pos;
                        //音を鳴らす
                        audioSource.PlayOneShot(sound1);
                        // Row and column come from the updated height: after the third stone in
                        // column 0, columnHeights[0] is 3 and the check runs at (x 0, y 2).
                        if (CheckStone(PLAYER2, i - 1, columnHeights[i - 1] - 1))
                        {
                            Debug.Log(player2Victory);
                            //勝利演出
                            winner.text = player2Victory;
                            turn.text = null;
                            buttonEnabled = false;
                        }
                        else
                        {
                            //ドロー判定
                            if (CheckAllSquares())
                            {
                                Debug.Log(Draw);
                                winner.text = Draw;
                                turn.text = null;
                                buttonEnabled = false;
                                // Returning here skips the player switch, so the turn text stays
                                // empty after a draw.
                                return;
                            }
                            //プレイヤー変更
                            currentPlayer = PLAYER1;
                            turn.text = player1Turn;
                        }
                    }
                }
            }
        }
    }
    //数値の初期化
    void InitializeSquares()
    {
        // Sets all 42 cells to EMPTY and every column height to zero.
        for (int i = 0; i < 6; i++)
        {
            for (int j = 0; j < 7; j++)
            {
                squares[i, j] = EMPTY;
            }
        }
        for (int i = 0; i < 7; i++)
        {
            columnHeights[i] = 0;
        }
    }

    //デバッグ用
    void DebugSquares()
    {
        // Logs every cell value and then every column height to the console.
        for (int i = 0; i < 6; i++)
        {
            for (int j = 0; j < 7; j++)
            {
                Debug.Log("(i,j) = (" + i + "," + j + ") = " + squares[i, j]);
            }
        }
        for (int i = 0; i < 7; i++)
        {
            Debug.Log("i=(" + i + ")=" + columnHeights[i]);
        }
    }

    //勝敗判定
    bool CheckStone(int color, int x, int y)
    {
        // stoneCount[d] counts the same-colour stones in a row from the placed stone in direction
        // d, not counting the stone itself, so each value is 0 to 3.
        int[] stoneCount = new int[8];
        for (int i = 0; i < 8; i++)
        {
            stoneCount[i] = 0;
        }

        //探索方向x成分
        int[] directionX = { 0, 1, 1, 1, 0, -1, -1, -1 };
        //探索方向y成分
        int[] directionY = { 1, 1, 0, -1, -1, -1, 0, 1 };

        // Directions d and d + 4 point opposite ways, for example d 0 is (0, 1) and d 4 is (0,
        // -1), so the final loop can join them into one line.
        for (int i = 0; i < 8; i++)
        {
            //x,yがそれぞれ0以上7または6未満であれば基底条件
            //または*が続かなかった場合は探索終了
            bool continues = true;

            //8方向*3回探索
            for (int j = 1; j < 4; j++)
            {
                // A step is skipped when it leaves the 7 by 6 board. Once a cell holds anything
                // other than color, continues stays false, so the stones beyond that gap are never
                // counted.
                if (continues == true && 0 <= x + directionX[i] * j && x + directionX[i] * j < 7 && 0 <= y + directionY[i] * j && y + directionY[i] * j < 6)
                {

                    Debug.Log(i + " " + j);
                    if (squares[y + (directionY[i] * j), x + (directionX[i] * j)] == color)
                    {
                        stoneCount[i]++;
                    }
                    else
                    {
                        continues = false;
                    }
                }
            }
        }
        for (int i = 0; i < 8; i++)
        {
            Debug.Log(x + " " + y + " " + i + " " + stoneCount[i]);
        }

        //四方向で合計スコア３以上で勝利
        for (int i = 0; i < 4; i++)
        {
            // For example, a stone placed at x 3 with one stone of its colour at x 4 and two at x
            // 2 and 1 gives stoneCount[2] = 1 and stoneCount[6] = 2. Their sum is 3, so it is four
            // in a row. A longer line also passes because the test is 3 or more.
            if (stoneCount[i] + stoneCount[i + 4] >= 3)
            {
                //勝敗判定呼び出しフラグ
                gameOver = true;
                return true;
            }
        }
        return false;

    }

    //待機時間調整
    IEnumerator EnableButton()
    {
        //Wait for seconds
        yield return waitSecond;
        // Runs 0.25 seconds after the click that started it, which lets Update accept clicks
        // again.
        buttonEnabled = true;
    }

    //ドロー判定
    bool CheckAllSquares()
    {
        // Returns false at the first empty cell. It is reached only after CheckStone finds no win,
        // so a full board with no line counts as a draw.
        for (int i = 0; i < 6; i++)
        {
            for (int j = 0; j < 7; j++)
            {
                //全てのマスをチェック
                if (squares[i, j] == EMPTY)
                {
                    //マスに石が置いてないならまだ勝負がつかない
                    return false;
                }

            }
        }
        //マスに石が置かれたマスしかない場合はドロー
        gameOver = true;
        return true;
    }

    //もう一回勝負
    public void OnRestart()
    {
        // Loads the title scene, whose controller's OnStart loads "Main Scenes" again.
        SceneManager.LoadScene("Title Scenes");
    }

    //効果音
    public AudioClip sound1; //効果音
    AudioSource audioSource;
}
