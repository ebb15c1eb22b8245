/*
 * Draws two GUI textures: a fixed background, and a second texture turned about a pivot by an
 * angle taken from currentValue. Start lays both out from UserInterface's button size, so
 * UserInterface.instance must already be set, and the static Instance points at the copy that
 * started last.
 */
using UnityEngine;

public class Rotate1 : MonoBehaviour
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
    public static Rotate1 Instance;
    public void Start()
    {
        Instance = this;

        backgroundRect = new Rect(UserInterface.instance.defaultButtonSizeX / 4f, UserInterface.instance.defaultButtonSizeY / 4f, UserInterface.instance.defaultButtonSizeX * 2f, UserInterface.instance.defaultButtonSizeY * 2f);
        mainRect = new Rect(UserInterface.instance.defaultButtonSizeX, UserInterface.instance.defaultButtonSizeY / 4f, UserInterface.instance.defaultButtonSizeX / 2f, UserInterface.instance.defaultButtonSizeY * 2f);
    }

    void OnGUI()
    {
        centerRotateOfGUI = new Vector2(mainRect.x + mainRect.width / 2 + rotateOffset.x, mainRect.y + mainRect.height / 2 + rotateOffset.y);

        GUI.DrawTexture(backgroundRect, backgroundTexture);

        Matrix4x4 matrixBackup = GUI.matrix;

        // Maps currentValue from 0..1 linearly onto minAngle..maxAngle; for example min -90, max
        // 90 and value 0.25 give -45 degrees.
        float angleOfRotating = ((maxAngle - minAngle) * currentValue + minAngle);

        GUIUtility.RotateAroundPivot(angleOfRotating, centerRotateOfGUI);
        GUI.DrawTexture(mainRect, rotatingObjectTexture);

        GUI.matrix = matrixBackup;
    }
}
