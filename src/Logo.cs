/*
 * Splash scene that loads build scene 1 in the background, holds it back from activating, animates
 * a percentage bar toward the real load progress, and swaps the bar for a start button once the
 * display reaches 100. Pressing the button releases the loaded scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Logo : MonoBehaviour
{
    [Header("进度条")]
    public Image progressBar;
    public Text progressText;
    public GameObject startBtn;
    public GameObject progress;
    /// <summary>
    /// Load handle created in PlayLogo; Update and StartGame both assume it is set.
    /// </summary>
    private AsyncOperation op;
    //显示的进度值
    int displayProgress = 0;
    //目标的进度值
    int toProgress = 0;
    private bool isLoading = false;


    // Use this for initialization
    void Start()
    {
        PlayLogo();
    }

    // Update is called once per frame
    /*
   * op.progress值达到0.9时， 就是90%了，
   * 而此时我们才认为是完全加载完毕，
   * 这里有一个假的加载进度，
   * 把真实的进度0~90%映射为0~100%，
   * 通过op.allowSceneActivation = false; 阻止场景跳转
   * 把跳转的入口交给程序员处理，因为op调用progress属性的之后，该属性一直是0.9，
   * 在unity5.3.x以上版本 op.alowSceneActivation = false; 该句以下代码就不会执行，
   * 所以把op.alowSceneActivation = true;方制定方法里 至于如果判断场景是否加载完毕， 
   * 获取进度progressBar.fillamount == 1或 op.isDone == true 就可确定场景已经加载完毕
   */
    void Update()
    {
        if (isLoading)
        {
            // The display climbs by at most one point per frame toward op.progress*100. At a
            // progress of 0.45 the target is 45. Once loading reaches 0.9, the target jumps to
            // 100, so reaching the end takes at least 100 frames.
            if (op.progress < 0.9f)
            {
                toProgress = (int)(op.progress * 100);
                if (displayProgress < toProgress)
                {
                    ++displayProgress;
                    SetLoadingPercentage(displayProgress);
                }
            }
            else
            {
                toProgress = 100;
                SetLoadingPercentage(displayProgress);
                if (displayProgress < toProgress)
                {
                    ++displayProgress;
                    SetLoadingPercentage(displayProgress);
                }
                //加载完成后显示开始按钮
                if (displayProgress >= 100)
                {
                    // Clearing isLoading stops Update from touching the handle again; only the
                    // button can advance from here.
                    isLoading = false;
                    startBtn.SetActive(true);
                    progress.SetActive(false);
                }
            }
        }
    }

    public void StartGame()
    {
        op.allowSceneActivation = true;

    }

    void PlayLogo()
    {
        //异步加载游戏场景
        op = SceneManager.LoadSceneAsync(1);
        // Keeps the new scene from replacing this one until StartGame allows it.
        op.allowSceneActivation = false;
        isLoading = true;
    }

    void SetLoadingPercentage(int progress)
    {
        // Maps 0–100 onto the image's 0–1 fill amount, so 37 gives 0.37.
        progressBar.fillAmount = progress / 100.0f;
        progressText.text = "Loading..." + progress + "%";
    }
}
