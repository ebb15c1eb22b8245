/*
 * Draws the same rotating two-texture display as Rotate1, but it also runs in edit mode and
 * centers button-sized rects horizontally near the top of the screen.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Rotate2 : MonoBehaviour
{
    public float currentValue;

    public float minAngle;

    public float maxAngle;

    public Rect mainRect;
    public Rect backgroundRect;
    public Texture rotatingObjectTexture;
    public Texture2D backgroundTexture;

    public Vector2 rotateOffset;
    private Vector3 centerRotateOfGUI;
    public static Rotate2 Instance;
    public void Start()
    {
        Instance = this;

        backgroundRect = new Rect(Screen.width / 2 - UserInterface.instance.defaultButtonSizeX / 2f, UserInterface.instance.defaultButtonSizeY / 4f, UserInterface.instance.defaultButtonSizeX, UserInterface.instance.defaultButtonSizeY);
        // Dividing by 1.95 instead of 2 shifts the rotating texture left of the background by
        // about 1.3% of a button width.
        mainRect = new Rect(Screen.width / 2 - UserInterface.instance.defaultButtonSizeX / 1.95f, UserInterface.instance.defaultButtonSizeY / 4f, UserInterface.instance.defaultButtonSizeX, UserInterface.instance.defaultButtonSizeY);
    }

    void OnGUI()
    {
        // The pivot is the center of mainRect, moved by rotateOffset.
        centerRotateOfGUI = new Vector2(mainRect.x + mainRect.width / 2 + rotateOffset.x, mainRect.y + mainRect.height / 2 + rotateOffset.y);

        GUI.DrawTexture(backgroundRect, backgroundTexture);

        Matrix4x4 matrixBackup = GUI.matrix;

        float angleOfRotating = ((maxAngle - minAngle) * currentValue + minAngle);

        GUIUtility.RotateAroundPivot(angleOfRotating, centerRotateOfGUI);
        GUI.DrawTexture(mainRect, rotatingObjectTexture);

        // Restoring the saved matrix keeps the rotation from applying to GUI drawn after this.
        GUI.matrix = matrixBackup;
    }
}
