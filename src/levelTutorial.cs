/*
 * Runs a two-step tutorial by moving hint objects into and out of view and toggling
 * MazeController's rotate and move flags. Step_1 must come before Step_2.
 */
using UnityEngine;

public class levelTutorial : MonoBehaviour
{
    public Transform swipeTutorial;
    public Transform tapTutorial;
    public Transform levelCover;
    public Transform circle;

    public static levelTutorial m_Instance;
    void Start()
    {
        m_Instance = this;
        TransformOut(swipeTutorial);
    }

    /// <summary>
    /// Hides an object by moving it far out of view rather than deactivating it.
    /// </summary>
    void TransformOut(Transform transform)
    {
        transform.localPosition = new Vector3(99999f, 99999f, 99999f);
    }

    public void Step_1()
    {
        // If Step_2 runs within 0.2 seconds of Step_1, this delayed call disables movement again
        // after Step_2 enabled it.
        Invoke("DisableMove", 0.2f);
        MazeController.m_Instance.canRotate = true;
        TransformOut(tapTutorial);
        TransformOut(circle);
        swipeTutorial.localPosition = new Vector3(0, 16.8f, 0);
    }

    void DisableMove()
    {
        MazeController.m_Instance.canMove = false;
    }
    public void Step_2()
    {
        TransformOut(levelCover);
        MazeController.m_Instance.canMove = true;
        TransformOut(swipeTutorial);
    }
}
