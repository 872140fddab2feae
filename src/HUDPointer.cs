/*
 * Keeps one arrow sprite on a screen edge, pointing from an owner toward a target, with both read
 * on the x–z plane. The constructor creates the arrow on the layer and gathers the target's
 * renderers once. UpdatePosition hides the arrow when the target is visible, too far or missing;
 * otherwise it fades the arrow by distance and uses GetAngle to pick the edge, texture and slide
 * position. Clear removes the sprite, after which UpdatePosition does nothing.
 */
using UnityEngine;

public class HUDPointer
{
    public int Layer;
    public Material Material;
    public Sprite Arrow;
    public Rect TexturePositionUp;
    public Rect TexturePositionDown;
    public Rect TexturePositionLeft;
    public Rect TexturePositionRight;
    public Rect ScreenPosition;
    public Transform Target;
    public Transform Owner;
    public float MaxDistance = 5400;
    public float MinDistance = 1600;

    /// <summary>
    /// Collected once in the constructor, so renderers added to the target later are not checked.
    /// </summary>
    private System.Collections.Generic.List<Renderer> TargetRenderers;

    public HUDPointer(int layer, Material mat, Transform target, Transform owner, Rect texturePositionUp, Rect texturePositionDown, Rect texturePositionLeft, Rect texturePositionRight)
    {
        Layer = layer;
        ScreenPosition = new Rect();
        Material = mat;

        Arrow = new Sprite(Material);
        SpriteCollection.PushBack(Layer, Arrow);

        Target = target;
        Owner = owner;

        TexturePositionUp = new Rect(texturePositionUp);
        TexturePositionDown = new Rect(texturePositionDown);
        TexturePositionLeft = new Rect(texturePositionLeft);
        TexturePositionRight = new Rect(texturePositionRight);

        TargetRenderers = new System.Collections.Generic.List<Renderer>();
        foreach (Renderer rend in Target.gameObject.GetComponentsInChildren<Renderer>())
            TargetRenderers.Add(rend);
    }

    public void UpdatePosition()
    {
        if (Arrow != null)
        {
            if (Owner != null && Target != null)
            {
                bool visible = false;
                // Any single visible renderer counts as seeing the target; null entries are
                // skipped.
                foreach (Renderer rend in TargetRenderers)
                {
                    if (rend != null && rend.isVisible)
                        visible = true;
                }

                // Squared distance, so MaxDistance 5400 admits real distances below about 73.5
                // units.
                float dist = (Owner.position - Target.position).sqrMagnitude;
                if (dist < MaxDistance && !visible)
                {
                    // Alpha falls linearly with squared distance; for example, 2700 gives 0.5.
                    Arrow.Alpha = 1f - (dist / MaxDistance);

                    float angle = GetAngle(Owner.position.x, Owner.position.z, Target.position.x, Target.position.z);

                    // This branch and the 45-to-90 branch put the left texture on the right edge.
                    // Here -270 to -225 fills the lower half: -247.5 gives 22.5·(1/45) = 0.5, so
                    // the arrow centres at 0.75 of the screen height.
                    if (angle <= -225 && angle >= -270)
                    {
                        Arrow.TexturePosition = TexturePositionLeft;
                        float center = Screen.height * 0.5f;
                        Arrow.ScreenPosition = new Rect(Screen.width - Arrow.TexturePosition.width * GUIAtlas.AspectMod.x, center + ((angle + 270) * 0.022222f) * center - (Arrow.TexturePosition.height * 0.5f * GUIAtlas.AspectMod.y), Arrow.TexturePosition.width * GUIAtlas.AspectMod.x, Arrow.TexturePosition.height * GUIAtlas.AspectMod.y);
                    }
                    else
                    {
                        if (angle <= 90 && angle > 45)
                        {
                            Arrow.TexturePosition = TexturePositionLeft;
                            float center = Screen.height * 0.5f;
                            // 45 to 90 fills the upper half from y 0 down to the centre; 67.5 puts
                            // the arrow's centre at a quarter of the height.
                            Arrow.ScreenPosition = new Rect(Screen.width - Arrow.TexturePosition.width * GUIAtlas.AspectMod.x, ((angle - 45) * 0.022222f) * center - (Arrow.TexturePosition.height * 0.5f * GUIAtlas.AspectMod.y), Arrow.TexturePosition.width * GUIAtlas.AspectMod.x, Arrow.TexturePosition.height * GUIAtlas.AspectMod.y);
                        }
                        else if (angle <= 45 && angle > -45)
                        {
                            Arrow.TexturePosition = TexturePositionDown;
                            // -45 to 45 slides the arrow along the y-0 edge; 0 gives 45/90 of the
                            // width, the horizontal centre.
                            Arrow.ScreenPosition = new Rect((float)Screen.width * ((angle + 45) * 0.0111111f) - Arrow.TexturePosition.width * 0.5f * GUIAtlas.AspectMod.x, 0, Arrow.TexturePosition.width * GUIAtlas.AspectMod.x, Arrow.TexturePosition.height * GUIAtlas.AspectMod.y);
                        }
                        else if (angle <= -45 && angle > -135)
                        {
                            Arrow.TexturePosition = TexturePositionRight;
                            // -135 to -45 slides the arrow along the left edge, from y = height at
                            // -135 to 0 at -45; -90 gives half the height.
                            Arrow.ScreenPosition = new Rect(0, (float)Screen.height * (1f - (angle + 135) * 0.0111111f) - (Arrow.TexturePosition.height * 0.5f * GUIAtlas.AspectMod.y), Arrow.TexturePosition.width * GUIAtlas.AspectMod.x, Arrow.TexturePosition.height * GUIAtlas.AspectMod.y);
                        }
                        else if (angle <= -135 && angle > -225)
                        {
                            Arrow.TexturePosition = TexturePositionUp;
                            // -225 to -135 slides the arrow along the edge at y = height minus the
                            // arrow height, from right to left; -180 gives the centre.
                            Arrow.ScreenPosition = new Rect((float)Screen.width * (1f - (angle + 225) * 0.0111111f) - Arrow.TexturePosition.width * 0.5f * GUIAtlas.AspectMod.x, Screen.height - Arrow.TexturePosition.height * GUIAtlas.AspectMod.y, Arrow.TexturePosition.width * GUIAtlas.AspectMod.x, Arrow.TexturePosition.height * GUIAtlas.AspectMod.y);
                        }
                    }
                }
                else
                    Arrow.Alpha = 0f;
            }
            else
                Arrow.Alpha = 0f;
        }
    }

    public float GetAngle(float X1, float Y1, float X2, float Y2)
    {
        // On an axis the angle is what the formula below tends to: 90 toward higher x, -90 toward
        // lower x, 0 ahead (also when both points coincide), -180 behind.
        if (Y2 == Y1)
        {
            if (X1 > X2)
                return -90;
            return X2 > X1 ? 90 : 0;
        }

        if (X2 == X1)
        {
            if (Y2 > Y1)
                return 0;
            return -180;
        }

        float dx = X2 - X1;
        float dy = Y2 - Y1;

        // Measures the angle from the second axis toward x as atan(dx/dy) in degrees, so dx 1, dy
        // 1 gives 45. A negative dy subtracts 180, so dx 1, dy -1 gives -45 - 180 = -225.
        double angle = Mathf.Atan(dx / dy) * (180 / Mathf.PI);

        if (Y2 - Y1 < 0)
            angle -= 180;

        return (float)angle;
    }

    public void Clear()
    {
        if (Arrow != null)
        {
            SpriteCollection.Remove(Layer, Arrow);
            // Nulled so that UpdatePosition and a repeated Clear skip the arrow.
            Arrow = null;
        }
    }
}
