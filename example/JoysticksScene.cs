using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The joystick controls' own scene: a fixed, a floating and a dynamic joystick side by side,
    /// and a variable one whose base eases after its handle (JoystickMove) and which pushes a ball
    /// (JoystickPlayerExample). Positions are screen pixels.
    /// </summary>
    static void BuildJoysticks()
    {
        Transform canvas = Make.Ui("Canvas", null, 0, 0, 1920, 1080).transform;
        Joystick<FixedJoystick>("fixedJoystick", canvas, 320, 300);
        Joystick<FloatingJoystick>("floatingJoystick", canvas, 960, 300);
        Joystick<DynamicJoystick>("dynamicJoystick", canvas, 1600, 300).Set("moveThreshold", -1f);
        VariableJoystick variable = Joystick<VariableJoystick>("variableJoystick", canvas, 960, 850);
        variable.transform.GetChild(0).gameObject.With<JoystickMove>();

        GameObject ball = Make.Object("ball");
        ball.With<JoystickPlayerExample>(p =>
        {
            p.speed = 5;
            p.variableJoystick = variable;
            p.rb = ball.With<Rigidbody>();
        });
    }

    /// <summary>A joystick: its touch area (600 x 400 by default), a square background (200) and a handle inside it.</summary>
    static T Joystick<T>(string name, Transform canvas, float x, float y, float width = 600, float height = 400, float size = 200) where T : Joystick
    {
        GameObject area = Make.Ui(name, canvas, x, y, width, height);
        GameObject background = Make.Image(name + "Background", area.transform, "joystickBackground").gameObject;
        ((RectTransform)background.transform).sizeDelta = new Vector2(size, size);
        GameObject handle = Make.Image(name + "Handle", background.transform, "joystickHandle").gameObject;
        return area.With<T>(j => j.Set("background", background.transform).Set("handle", handle.transform));
    }
}
