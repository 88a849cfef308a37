/*
 * Switches between two alternative driving-control layouts so that only one of control1 and
 * control2 is active at a time.
 */
using UnityEngine;

public class carDriveButtonsController : MonoBehaviour
{

    public GameObject control1;
    public GameObject control2;
    bool isControl1Enabled;


    // Use this for initialization
    void Start()
    {
        // isControl1Enabled starts false, so control2 is always the layout shown first.
        if (!isControl1Enabled)
        {
            control1.SetActive(false);
            control2.SetActive(true);
        }
        else
        {
            control2.SetActive(false);
            control1.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Each call flips the flag and swaps which layout is active.
    /// </summary>
    public void changeControls()
    {
        if (!isControl1Enabled)
        {
            isControl1Enabled = true;
            control1.SetActive(true);
            control2.SetActive(false);
        }
        else
        {
            isControl1Enabled = false;
            control2.SetActive(true);
            control1.SetActive(false);
        }
    }



}
