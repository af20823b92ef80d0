// Stand-in for NGUI's widgets (UIRect, UIWidget, UILabel, UISprite, UIPanel, UIInput, UITextList, UIScrollView...): state only, no drawing.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    [SerializeField] float mAlpha = 1f;
    public virtual float alpha { get { return mAlpha; } set { mAlpha = value; } }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
    [SerializeField] Color mColor = Color.white;
    [SerializeField] int mWidth = 100, mHeight = 100, mDepth;
    [SerializeField] Pivot mPivot = Pivot.Center;
    public Color color { get { return mColor; } set { mColor = value; } }
    public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
    public int width { get { return mWidth; } set { mWidth = value; } }
    public int height { get { return mHeight; } set { mHeight = value; } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
    public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }
    public void SetDimensions(int w, int h) { mWidth = w; mHeight = h; }
}

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline, Outline8 }
    [SerializeField] string mText = "";
    public string text { get { return mText; } set { mText = value ?? ""; } }
    [field: SerializeField] public Effect effectStyle { get; set; }
    [field: SerializeField] public bool applyGradient { get; set; }
    [field: SerializeField] public Color gradientTop { get; set; }
    [field: SerializeField] public Color gradientBottom { get; set; }
}

public abstract class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
    public enum Flip { Nothing, Horizontally, Vertically, Both }
    [field: SerializeField] public virtual Type type { get; set; }
    [field: SerializeField] public Flip flip { get; set; }
    [SerializeField] float mFillAmount = 1f;
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
    [field: SerializeField] public UIAtlas atlas { get; set; }
    [SerializeField] string mSpriteName = "";
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }
}

/// <summary>
/// Empty here, so it holds no sprites or material, unlike NGUI's atlas.
/// </summary>
public class UIAtlas : MonoBehaviour { }

/// <summary>
/// Does nothing here; NGUI's UIRoot scales the UI to the screen.
/// </summary>
public class UIRoot : MonoBehaviour { }

public class UIPanel : UIRect
{
    public override float alpha { get { return base.alpha; } set { base.alpha = value; } }
    [field: SerializeField] public int depth { get; set; }
    [field: SerializeField] public Vector4 baseClipRegion { get; set; }
    [field: SerializeField] public Vector2 clipOffset { get; set; }
}

public class UIWidgetContainer : MonoBehaviour { }

// The value shows on its label (the "label" field, else the first UILabel on it or below).
public class UIInput : MonoBehaviour
{
    public UILabel label;
    [SerializeField] string mValue = "";
    UILabel Label { get { return label != null ? label : (label = GetComponentInChildren<UILabel>(true)); } }
    public string value
    {
        get { return mValue; }
        set { mValue = value ?? ""; if (gameObject != null && Label != null) Label.text = mValue; }
    }
    void Awake() { if (mValue != "" && Label != null) Label.text = mValue; }
}

// Lines show on its label (textLabel, else the UILabel on the same object).
public class UITextList : MonoBehaviour
{
    public UILabel textLabel;
    public int paragraphHistory = 100;
    readonly List<string> lines = new List<string>();
    public float scrollValue { get; set; }
    public void Add(string text)
    {
        lines.Add(text ?? "");
        if (lines.Count > paragraphHistory) lines.RemoveAt(0);
        Show();
    }
    public void Clear() { lines.Clear(); Show(); }
    void Show() { var l = textLabel != null ? textLabel : GetComponent<UILabel>(); if (l != null) l.text = string.Join("\n", lines.ToArray()); }
}

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();
    public OnDragNotification onStoppedMoving;
    /// <summary>
    /// Always returns false and moves nothing; NGUI's scroll view pulls its content back inside the
    /// bounds and returns whether it moved.
    /// </summary>
    public bool RestrictWithinBounds(bool instant) { return false; }
}
