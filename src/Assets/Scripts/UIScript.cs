/*
 * Drives the button UI for programming a robot. A brain button fans out six colour buttons, and
 * each colour button opens a radial menu of six actions at its own position. Choosing an action
 * passes that action's name and the current colour to the robot's AssignAction. Start and Reset
 * switch between editing and running, calling the robot's BeginRun and Reset. Except in real-time
 * levels, the brain menu is closed and hidden while running, so assignments can only be edited
 * before Start. The handlers share and flip the gameRunning, brainOpen, radialIsOpen and
 * activeButton flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScript : MonoBehaviour
{
    public Animator buttonAnim;
    public GameObject brainButton;
    public GameObject radialMenu;
    /// <summary>
    /// Receives BeginRun when Start is pressed, Reset when Reset is pressed, and an AssignAction
    /// call for each action chosen.
    /// </summary>
    public RobotScript roboRef;

    public GameObject startButton;
    public GameObject resetButton;

    /// <summary>
    /// When true, BrainOpen still works while running, and StartButton leaves the colour buttons
    /// and brain button as they are.
    /// </summary>
    public bool realTimeLevel;

    public GameObject blueButton;
    public GameObject redButton;
    public GameObject greenButton;
    public GameObject yellowButton;
    public GameObject greyButton;
    public GameObject pinkButton;

    public GameObject climbButton;
    public GameObject leftButton;
    public GameObject rightButton;
    public GameObject jumpButton;
    public GameObject curlButton;
    public GameObject uncurlButton;

    public bool gameRunning;
    /// <summary>
    /// When true, Start hides the brain and start buttons until makeUiVisible shows them again.
    /// </summary>
    public bool tutorialLevel;
    /// <summary>
    /// Lower-case colour name of the last colour button pressed, sent as the second argument of
    /// AssignAction. It is set even when the press closes the radial menu.
    /// </summary>
    public string activeButton;

    bool brainOpen;
    /// <summary>
    /// Gates the six action handlers: with the radial menu closed, an action press does nothing.
    /// </summary>
    bool radialIsOpen;

    private void Start()
    {
        resetButton.SetActive(false);
        if(tutorialLevel)
        {
            brainButton.SetActive(false);
            startButton.SetActive(false);
        }
    }

    private void Update()
    {
    }

    public void BrainOpen()
    {
        // Toggling is blocked only while a non-real-time level is running.
        if (!gameRunning || realTimeLevel)
        {
            if (brainOpen)
            {
                buttonAnim.SetBool("BrainClicked", false);

                redButton.GetComponent<Animator>().SetBool("open", false);
                blueButton.GetComponent<Animator>().SetBool("open", false);
                greyButton.GetComponent<Animator>().SetBool("open", false);
                greenButton.GetComponent<Animator>().SetBool("open", false);
                pinkButton.GetComponent<Animator>().SetBool("open", false);
                yellowButton.GetComponent<Animator>().SetBool("open", false);

                brainOpen = false;

                // Closing the colour buttons also closes any open radial menu, so no action
                // buttons stay out without a colour behind them.
                if (radialIsOpen)
                {
                    RadialClose();
                }
            }

            else if (!brainOpen)
            {
                buttonAnim.SetBool("BrainClicked", true);

                redButton.GetComponent<Animator>().SetBool("open", true);
                blueButton.GetComponent<Animator>().SetBool("open", true);
                greyButton.GetComponent<Animator>().SetBool("open", true);
                greenButton.GetComponent<Animator>().SetBool("open", true);
                yellowButton.GetComponent<Animator>().SetBool("open", true);
                pinkButton.GetComponent<Animator>().SetBool("open", true);

                brainOpen = true;

            }
        }
    }

    /// <summary>
    /// Does nothing if already running, so a repeated press cannot call BeginRun twice.
    /// </summary>
    public void StartButton()
    {
        if (!gameRunning)
        {
            startButton.SetActive(false);
            roboRef.BeginRun();
            gameRunning = true;

            resetButton.SetActive(true);
            resetButton.GetComponent<Button>().enabled = true;

            // In non-real-time levels the colour buttons and radial menu are closed and the brain
            // button hidden for the whole run.
            if (!realTimeLevel)
            {
                redButton.GetComponent<Animator>().SetBool("open", false);
                blueButton.GetComponent<Animator>().SetBool("open", false);
                greyButton.GetComponent<Animator>().SetBool("open", false);
                greenButton.GetComponent<Animator>().SetBool("open", false);
                pinkButton.GetComponent<Animator>().SetBool("open", false);
                yellowButton.GetComponent<Animator>().SetBool("open", false);
                if (radialIsOpen)
                {
                    RadialClose();
                }
                brainButton.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Only acts while running, and undoes StartButton: the start button comes back and the reset
    /// button is hidden.
    /// </summary>
    public void Reset()
    {
        if (gameRunning)
        {
            startButton.SetActive(true);
            resetButton.SetActive(false);
            roboRef.Reset();
            gameRunning = false;

            // In real-time levels the brain button was never hidden, so its state is left alone.
            if (!realTimeLevel)
            {
                brainButton.SetActive(true);
                // StartButton closed the colour animators without clearing brainOpen. Without this
                // line, the next brain click would take the close branch instead of opening.
                brainOpen = false;
            }          
        }
    }

    public void makeUiVisible()
    {
        startButton.SetActive(true);
        brainButton.SetActive(true);
    }

    /// <summary>
    /// Three cases. With the radial menu closed, it opens at red. If red is already active, it
    /// closes. If another colour is active, it moves to red and replays its opening. The other five
    /// colour handlers follow the same pattern.
    /// </summary>
    public void RedButton()
    {
        if (!radialIsOpen)
        {
            RadialOpen(redButton.transform.localPosition);
        }
        else if (activeButton == "red")
        {
            RadialClose();
        }
        else
        {
            RadialOpenAtNewPosition(redButton.transform.localPosition);
        }
        activeButton = "red";
    }

    public void BlueButton()
    {
        if (!radialIsOpen)
        {
            RadialOpen(blueButton.transform.localPosition);
        }
        else if (activeButton == "blue")
        {
            RadialClose();
        }
        else
        {
            RadialOpenAtNewPosition(blueButton.transform.localPosition);
        }
        activeButton = "blue";
    }

    public void GreenButton()
    {
        if (!radialIsOpen)
        {
            RadialOpen(greenButton.transform.localPosition);
        }
        else if (activeButton == "green")
        {
            RadialClose();
        }
        else
        {
            RadialOpenAtNewPosition(greenButton.transform.localPosition);
        }
        activeButton = "green";
    }

    public void YellowButton()
    {
        if (!radialIsOpen)
        {
            RadialOpen(yellowButton.transform.localPosition);
        }
        else if (activeButton == "yellow")
        {
            RadialClose();
        }
        else
        {
            RadialOpenAtNewPosition(yellowButton.transform.localPosition);
        }
        activeButton = "yellow";
    }

    public void GreyButton()
    {
        if (!radialIsOpen)
        {
            RadialOpen(greyButton.transform.localPosition);
        }
        else if (activeButton == "grey")
        {
            RadialClose();
        }
        else
        {
            RadialOpenAtNewPosition(greyButton.transform.localPosition);
        }
        activeButton = "grey";
    }

    public void PinkButton()
    {
        if (!radialIsOpen)
        {
            RadialOpen(pinkButton.transform.localPosition);
        }
        else if (activeButton == "pink")
        {
            RadialClose();
        }
        else
        {
            RadialOpenAtNewPosition(pinkButton.transform.localPosition);
        }
        activeButton = "pink";
    }

    public void ClimbButton()
    {
        if (radialIsOpen)
        {
            // The action name passed ends with a space, as in the other five action handlers.
            roboRef.AssignAction("Climb ", activeButton);
        }
    }

    public void LeftButton()
    {
        if (radialIsOpen)
        {
            roboRef.AssignAction("Left ", activeButton);
        }
    }

    public void RightButton()
    {
        if (radialIsOpen)
        {
            roboRef.AssignAction("Right ", activeButton);
        }
    }

    public void JumpButton()
    {
        if (radialIsOpen)
        {
            roboRef.AssignAction("Jump ", activeButton);
        }
    }

    public void CurlButton()
    {
        if (radialIsOpen)
        {
            roboRef.AssignAction("Curl ", activeButton);
        }
    }

    public void UncurlButton()
    {
        if (radialIsOpen)
        {
            roboRef.AssignAction("Uncurl ", activeButton);
        }
    }

    /// <summary>
    /// Moves the whole radial menu to the colour button's local position, then raises each action
    /// button's "open" flag.
    /// </summary>
    public void RadialOpen(Vector3 position)
    {
        radialMenu.transform.localPosition = position;
        climbButton.GetComponent<Animator>().SetBool("open", true);
        jumpButton.GetComponent<Animator>().SetBool("open", true);
        curlButton.GetComponent<Animator>().SetBool("open", true);
        uncurlButton.GetComponent<Animator>().SetBool("open", true);
        leftButton.GetComponent<Animator>().SetBool("open", true);
        rightButton.GetComponent<Animator>().SetBool("open", true);
        radialIsOpen = true;
    }

    /// <summary>
    /// Only lowers the action buttons' flags. activeButton is kept, and the menu is not moved.
    /// </summary>
    public void RadialClose()
    {
        climbButton.GetComponent<Animator>().SetBool("open", false);
        jumpButton.GetComponent<Animator>().SetBool("open", false);
        curlButton.GetComponent<Animator>().SetBool("open", false);
        uncurlButton.GetComponent<Animator>().SetBool("open", false);
        leftButton.GetComponent<Animator>().SetBool("open", false);
        rightButton.GetComponent<Animator>().SetBool("open", false);
        radialIsOpen = false;
    }

    /// <summary>
    /// Used when switching colours while the menu is already open. The "open" flags are already
    /// true, so setting them again would start no new transition. Instead, the "Open" state is
    /// replayed from its start on layer 0 after the move.
    /// </summary>
    public void RadialOpenAtNewPosition(Vector3 position)
    {
        radialMenu.transform.localPosition = position;

        climbButton.GetComponent<Animator>().Play("Open", 0, 0);
        curlButton.GetComponent<Animator>().Play("Open", 0, 0);
        jumpButton.GetComponent<Animator>().Play("Open", 0, 0);
        uncurlButton.GetComponent<Animator>().Play("Open", 0, 0);
        leftButton.GetComponent<Animator>().Play("Open", 0, 0);
        rightButton.GetComponent<Animator>().Play("Open", 0, 0);

        radialIsOpen = true;
    }
}
