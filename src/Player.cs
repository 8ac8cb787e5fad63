/*
 * First-person controller for the game scene. Each frame it reads the movement axes, moves a
 * CharacterController with gravity, and turns the camera for pitch and the body for yaw from the
 * mouse. FreezeInputs, set by the fade coroutines, zeroes movement and look input while the
 * full-screen overlay fades. Teleports move the body with the controller disabled and can fade
 * through white, and the tower variant calls GameManager.OnTowerEnterLate while the screen is
 * covered. Start also creates the audio tracks, so AudioManager depends on this object and its
 * PlayerBody.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    public static Player Instance;
    public Transform PlayerBody;
    public Transform Camera;
    public CharacterController Controller;
    public float Speed = 1.4f;
    public float Gravity = -9.80665f;
    /// <summary>
    /// Start replaces this with Options.MouseSensitivity, so the inspector value holds only until
    /// then.
    /// </summary>
    public float MouseSensitivity = 25;
    /// <summary>
    /// Accumulated pitch in degrees, taken from mouse Y and kept within ±85.
    /// </summary>
    private float CameraxRotation;
    private float Horizontal;
    private float Vertical;
    public bool FreezeInputs;
    private Vector3 Velocity;
    public Image TransitionOverlayImage;
    public Transform StartPosition;

    bool IsGrounded
    {
        get { return Controller.isGrounded; }
    }

    private void Start()
    {
        Instance = this;

        // Must come before any PlaySound, because the tracks do not exist until this runs.
        AudioManager.Initiate();

        if(GameManager.Instance != null)
        {
            GameManager.Instance.PlaySound("thinwindsound");
        }

        // The overlay starts white but transparent. The Teleport below immediately makes it opaque
        // and fades it out, so the scene opens from white.
        TransitionOverlayImage.color = new Color32(255, 255, 255, 0);
        Application.targetFrameRate = 45;

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        MouseSensitivity = Options.MouseSensitivity;

        Teleport(StartPosition, true, true);
    }

    private void Update()
    {
        GetInputs();
        MovePlayer();
        MoveCamera();
    }

    public void GetInputs()
    {
        Horizontal = 0;
        Vertical = 0;

        if (!FreezeInputs)
        {
            Horizontal = Input.GetAxis("Horizontal");
            Vertical = Input.GetAxis("Vertical");
        }

        //Quitting is done at any moment, for convenience.
        if (Input.GetKey(KeyCode.Escape))
        {
            // GetKey stays true for every frame the key is down, so a new QuitGame coroutine
            // starts on each of those frames.
            StartCoroutine(QuitGame());
        }
    }

    public IEnumerator QuitGame()
    {
        FreezeInputs = true;
        // Each step adds 25/255 (about 0.098) to alpha, so from 0 it takes 11 steps, each at least
        // 0.025 s, to reach 1.
        while (TransitionOverlayImage.color.a < 1)
        {
            TransitionOverlayImage.color += new Color32(0, 0, 0, 25);
            yield return new WaitForSeconds(0.025f);
        }
        // Application.Quit is ignored in the editor, so only the log below shows there.
        Application.Quit();
        Debug.Log("Game quit.");
    }

    public void MoveCamera()
    {
        float MouseX = 0;
        float MouseY = 0;

        if (!FreezeInputs)
        {
            // The axis is scaled by sensitivity and frame time. For example, an axis of 2 at
            // sensitivity 125 and 1/45 s gives about 5.6 degrees.
            MouseX = Input.GetAxis("Mouse X") * MouseSensitivity * Time.deltaTime;
            MouseY = Input.GetAxis("Mouse Y") * MouseSensitivity * Time.deltaTime;
        }

        // Subtracted so that moving the mouse up gives a negative X, which tilts the camera up.
        CameraxRotation -= MouseY;
        CameraxRotation = Mathf.Clamp(CameraxRotation, -85f, 85f);

        // Pitch goes on the camera and yaw on the body, so movement directions follow only the
        // yaw.
        Camera.localRotation = Quaternion.Euler(CameraxRotation, 0f, 0f);
        PlayerBody.Rotate(Vector3.up * MouseX);
    }

    public void MovePlayer()
    {
        // Vertical speed is saved here because the velocity is rebuilt on the next line.
        float VelocityY = Velocity.y;
        // Clamped to length 1 so diagonal input is no faster. For example, axes (1,1) give 1 ×
        // Speed rather than 1.41 ×.
        Velocity = Vector3.ClampMagnitude(PlayerBody.right * Horizontal + PlayerBody.forward * Vertical, 1) * Speed;
        // A small constant downward push keeps the controller touching the ground, so isGrounded
        // stays true on the next Move.
        Velocity.y = -0.5f;

        if (!IsGrounded)
        {
            // While airborne, fall speed grows from last frame's value. On landing it resets to
            // -0.5 instead of keeping the built-up speed.
            Velocity.y = VelocityY + Gravity * Time.deltaTime;
        }

        Controller.Move(Velocity * Time.deltaTime);
    }

    /// <summary>
    /// The two overloads differ by their third argument: the bool chooses whether to start already
    /// white, and the byte marks a tower entry so OnTowerEnterLate runs mid-fade.
    /// </summary>
    public void Teleport(Transform target, bool animation, bool skipfirsthalf)
    {
        if (animation)
        {
            StartCoroutine(TeleportAnimation(target, skipfirsthalf));
        }
        else
        {
            SetPositionandCameraRotation(target);
        }
    }

    public void Teleport(Transform target, bool animation, byte towerindex)
    {
        if (animation)
        {
            StartCoroutine(TeleportAnimation(target, towerindex));
        }
        else
        {
            SetPositionandCameraRotation(target);
        }
    }

    public IEnumerator TeleportAnimation(Transform target, bool skipfirsthalf)
    {
        FreezeInputs = true;
        if (!skipfirsthalf)
        {
            while (TransitionOverlayImage.color.a < 1)
            {
                TransitionOverlayImage.color += new Color32(0, 0, 0, 25);
                yield return new WaitForSeconds(0.025f);
            }
        }
        else
        {
            // Starts fully white instead of fading in, as it does on scene start.
            TransitionOverlayImage.color = new Color32(255, 255, 255, 255);
        }


        SetPositionandCameraRotation(target);

        // Holds white for half a second after the move before fading back.
        yield return new WaitForSeconds(0.5f);

        while (TransitionOverlayImage.color.a > 0)
        {
            TransitionOverlayImage.color -= new Color32(0, 0, 0, 25);
            yield return new WaitForSeconds(0.025f);
        }

        // Input stays frozen for a moment after the overlay has cleared.
        yield return new WaitForSeconds(0.2f);
        FreezeInputs = false;
    }

    public IEnumerator TeleportAnimation(Transform target, byte towerindex)
    {
        FreezeInputs = true;
        while (TransitionOverlayImage.color.a < 1)
        {
            TransitionOverlayImage.color += new Color32(0, 0, 0, 25);
            yield return new WaitForSeconds(0.025f);
        }

        SetPositionandCameraRotation(target);
        // Runs while the screen is fully covered, so the new music, far clip and background colour
        // change out of sight.
        GameManager.Instance.OnTowerEnterLate(towerindex);

        yield return new WaitForSeconds(0.5f);

        while (TransitionOverlayImage.color.a > 0)
        {
            TransitionOverlayImage.color -= new Color32(0, 0, 0, 25);
            yield return new WaitForSeconds(0.025f);
        }

        yield return new WaitForSeconds(0.2f);
        FreezeInputs = false;
    }

    public void SetPositionandCameraRotation(Transform target)
    {
        // An enabled CharacterController overrides direct position changes, so it is switched off
        // around the move.
        Controller.enabled = false;
        PlayerBody.transform.position = target.position + Vector3.up * 0.08f;
        // The body takes only the target's yaw and the camera only its pitch, matching how
        // MoveCamera splits the two.
        PlayerBody.transform.eulerAngles = new Vector3(0, target.eulerAngles.y, 0);
        Camera.transform.eulerAngles = new Vector3(target.eulerAngles.x, 0, 0);
        // Keeps the mouse pitch in step with the new camera angle so the next frame does not snap
        // back; an upward pitch reads above 270, so it is taken as negative before the clamp.
        CameraxRotation = target.eulerAngles.x > 180 ? target.eulerAngles.x - 360 : target.eulerAngles.x;
        Controller.enabled = true;
        Debug.Log("Set player position.");
    }

    public void SetBackgroundColour(Color32 colour)
    {
        // Fog and the camera clear colour get the same colour, so the fog blends into the
        // background.
        RenderSettings.fogColor = colour;
        Camera.GetComponent<Camera>().backgroundColor = colour;
    }
}
