/*
 * A UI mesh effect that raises each text vertex by an animation curve sampled across the
 * RectTransform's width. Awake and OnEnable cache the RectTransform that ModifyMesh reads.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bends the vertices of a text along a curve.
/// </summary>
[RequireComponent (typeof (Text), typeof (RectTransform))]
public class CurvedText : UnityEngine.UI.BaseMeshEffect
{

    private RectTransform rectTrans;

    [SerializeField]
    public AnimationCurve curveForText = AnimationCurve.Linear(0, 0, 1, 10);
    
    public float curveMultiplier = 1;

    protected override void Awake()
    {
        base.Awake();
        // Initialising stuff here because its broke if I rely on when OnEnable gets called
        this.rectTrans = GetComponent<RectTransform>();
        this.OnRectTransformDimensionsChange();
    }

    protected override void OnEnable()
    {
        base.OnEnable ();
        this.rectTrans = GetComponent<RectTransform> ();
        this.OnRectTransformDimensionsChange();
    }

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!this.IsActive())
        {
            return;
        }

        // The last key's time is the curve's span; each x, measured from the rect centre, is
        // shifted by half the width and scaled into 0..span. With width 200 and the default curve,
        // x=0 gives (0+100)/200 = 0.5, which evaluates to 5, times curveMultiplier.
        float width = this.curveForText.keys[this.curveForText.length - 1].time;
        float widthRatio;
        float widthHalf;

        widthHalf = this.rectTrans.rect.width * 0.5f;

        for (var i = 0; i < vh.currentVertCount; i++)
        {
            UIVertex vertex = new UIVertex();
            vh.PopulateUIVertex(ref vertex, i);
            vertex.position.y += curveForText.Evaluate(width * ((vertex.position.x + widthHalf) / rectTrans.rect.width)) * curveMultiplier;
            vh.SetUIVertex(vertex, i);
        }
    }
}
