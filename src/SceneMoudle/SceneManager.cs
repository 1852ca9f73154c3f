/*
 * Singleton that loads scenes by build index; Unity's SceneManager is named in full to skip this
 * class.
 */
namespace SceneMoudle
{
    /// <summary>
    /// 场景管理，按Build中的序号加载场景
    /// </summary>
    public class SceneManager : BaseSinglton<SceneManager>
    {
        public void LoadSceneByIndex(int sceneIndex)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(sceneIndex);
        }
    }
}
