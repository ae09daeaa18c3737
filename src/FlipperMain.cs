/*
 * Polls Operation each frame and, only when the value changes, shows buttonMain for operations 0,
 * 2, 3 or 4 and hides it otherwise.
 */
using UnityEngine;

public class FlipperMain : MonoBehaviour
{
    public GameObject buttonMain;
    int operation_new;
    int operation_old;

    void Start()
    {
        operation_new = Operation.GetOperation();
        // Setting the old value to -1 makes the first Update apply visibility, unless GetOperation
        // returns -1.
        operation_old = -1;
    }

    // Update is called once per frame
    void Update()
    {
        operation_new = Operation.GetOperation();
        if (operation_old != operation_new)
        {
            if (operation_new == 0 || operation_new == 2 || operation_new == 3 || operation_new == 4)
            {
                buttonMain.SetActive(true);
            }
            else
            {
                buttonMain.SetActive(false);
            }
            operation_old = operation_new;
        }
    }
}
