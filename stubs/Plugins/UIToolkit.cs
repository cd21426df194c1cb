// Stand-in for the UIToolkit plug-in (sprite/button/text UI drawn by toolkit objects): UIToolkit, UISprite, UIButton,
// UIToggleButton, UISlider, UIText, UITextInstance, UIAnimation, UISpriteAnimation, UIEdgeOffsets, Easing, the enums and
// the type UIScrollableVerticalLayout. Nothing is drawn: every frame name is a blank 64x64 px sprite times its scale, a
// text is 40 px per character and 80 px per line times its scale. Positions are screen pixels from the top-left.
// Each toolkit reads the taps in its Update (touches, else the mouse) and registers a Host describer of what it shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public enum UITextAlignMode { Left, Center, Right }

public enum UITextVerticalAlignMode { Top, Middle, Bottom }

public enum UISliderLayout { Horizontal }

/// <summary>Margins (pixels) by which an element's touch area grows beyond its rectangle.</summary>
public struct UIEdgeOffsets
{
	public int top, left, bottom, right;

	public UIEdgeOffsets(int offset) : this(offset, offset, offset, offset) { }

	public UIEdgeOffsets(int top, int left, int bottom, int right)
	{
		this.top = top; this.left = left; this.bottom = bottom; this.right = right;
	}
}

/// <summary>Easing functions: progress 0..1 in, eased progress 0..1 out.</summary>
public static class Easing
{
	public static class Linear
	{
		public static float easeIn(float t) { return t; }
		public static float easeOut(float t) { return t; }
	}

	public static class Sinusoidal
	{
		public static float easeOut(float t) { return Mathf.Sin(t * Mathf.PI * 0.5f); }
	}
}

/// <summary>Only declared as a field type by the game.</summary>
public class UIScrollableVerticalLayout { }

/// <summary>A toolkit: owns elements, runs their animations and hands them the taps.</summary>
public class UIToolkit : MonoBehaviour
{
	internal const float SpriteSize = 64f, CharWidth = 40f, LineHeight = 80f;

	static readonly List<UIToolkit> live = new List<UIToolkit>();
	internal readonly List<UIObject> elements = new List<UIObject>();
	internal readonly List<UIAnimation> animations = new List<UIAnimation>();
	UIObject touched;

	static UIToolkit()
	{
		Host.AddDescriber(Describe);
	}

	void Awake()
	{
		if (!live.Contains(this)) live.Add(this);
	}

	void OnDestroy()
	{
		live.Remove(this);
	}

	/// <summary>The first toolkit created that is still alive (used by the create calls without a toolkit).</summary>
	internal static UIToolkit First
	{
		get
		{
			live.RemoveAll(t => t == null);
			if (live.Count == 0) throw new InvalidOperationException("UIToolkit: no toolkit exists");
			return live[0];
		}
	}

	public UISprite addSprite(string filename, int xPos, int yPos, int depth)
	{
		UISprite sprite = new UISprite(filename);
		sprite.Attach(this, depth, xPos, yPos);
		return sprite;
	}

	void Update()
	{
		float dt = Time.deltaTime;
		foreach (UIAnimation a in animations.ToArray()) a.Step(dt);
		animations.RemoveAll(a => !a.running);

		if (Input.touchCount > 0)
		{
			foreach (Touch t in Input.touches) Route(t.phase, t.position);
		}
		else
		{
			Vector3 m = Input.mousePosition;
			if (Input.GetMouseButtonDown(0)) Route(TouchPhase.Began, m);
			else if (Input.GetMouseButton(0)) Route(TouchPhase.Moved, m);
			if (Input.GetMouseButtonUp(0)) Route(TouchPhase.Ended, m);
		}
	}

	// A touch belongs to the frontmost (lowest depth, then latest) visible element that takes touches and whose own
	// rectangle holds the point where it began. That element alone gets the touch's phases, while they stay within its
	// rectangle grown by its touch offsets.
	void Route(TouchPhase phase, Vector2 bottomLeft)
	{
		float px = bottomLeft.x, py = Screen.height - bottomLeft.y;
		if (phase == TouchPhase.Began)
		{
			touched = null;
			foreach (UIObject e in elements)
			{
				// Every element that takes touches wants their end.
				if (e.destroyed || e.hidden || e.bornFrame == Time.frameCount || !e.Wants(TouchPhase.Ended)) continue;
				if (!Holds(e, new UIEdgeOffsets(0), px, py)) continue;
				if (touched == null || e.depth <= touched.depth) touched = e;
			}
		}
		UIObject target = touched;
		if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled) touched = null;
		if (target == null || target.destroyed || target.hidden || !target.Wants(phase)) return;
		if (Holds(target, target.TouchOffsets, px, py)) target.Touch(phase, px);
	}

	// Whether the element's rectangle, grown by the offsets, holds the point (pixels from the top left).
	static bool Holds(UIObject e, UIEdgeOffsets o, float px, float py)
	{
		return px >= e.x - o.left && px <= e.x + e.width + o.right && py >= e.y - o.top && py <= e.y + e.height + o.bottom;
	}

	static IEnumerable<string> Describe()
	{
		List<string> lines = new List<string>();
		live.RemoveAll(t => t == null);
		foreach (UIToolkit tk in live.ToArray())
		{
			if (!tk.isActiveAndEnabled) continue;
			foreach (UIObject e in tk.elements)
			{
				if (e.destroyed || e.hidden) continue;
				string line = e.Describe() + " @" + Mathf.RoundToInt(e.x) + "," + Mathf.RoundToInt(e.y) + ","
					+ Mathf.RoundToInt(e.width) + "," + Mathf.RoundToInt(e.height);
				if (e.alpha < 0.995f) line += " a=" + e.alpha.ToString("0.00", CultureInfo.InvariantCulture);
				lines.Add(line);
			}
		}
		return lines;
	}
}

/// <summary>What sprites, buttons, toggles, sliders and texts share: place, size, scale, visibility, animations.</summary>
public abstract class UIObject
{
	internal UIToolkit toolkit;
	internal int depth;
	internal int bornFrame;
	internal bool destroyed;
	internal float x, y;
	internal float alpha = 1f;
	bool _hidden;
	Vector3 _scale = Vector3.one;

	// Where the element sits against the screen (set by pixelsFrom/positionFrom): 0 = left/top edge, 0.5 = centre, 1 = right/bottom edge.
	bool anchored;
	float anchorH, anchorV, offsetH, offsetV;
	// The point of the element that stays put when its size changes while it is not anchored.
	internal float pivotH, pivotV;

	internal abstract float baseWidth { get; }
	internal abstract float baseHeight { get; }
	internal abstract string Describe();
	internal virtual UIEdgeOffsets TouchOffsets { get { return new UIEdgeOffsets(0); } }
	internal virtual bool Wants(TouchPhase phase) { return false; }
	internal virtual void Touch(TouchPhase phase, float px) { }

	internal void Attach(UIToolkit tk, int depth, float left, float top)
	{
		toolkit = tk;
		this.depth = depth;
		bornFrame = Time.frameCount;
		x = left;
		y = top;
		tk.elements.Add(this);
	}

	public float width { get { return baseWidth * Mathf.Abs(_scale.x); } }
	public float height { get { return baseHeight * Mathf.Abs(_scale.y); } }

	public Vector3 scale
	{
		get { return _scale; }
		set { Resize(() => _scale = value); }
	}

	public bool hidden
	{
		get { return _hidden; }
		set { _hidden = value; }
	}

	// Changes the size, then keeps the element against its anchor, or its pivot point where it was.
	internal void Resize(Action change)
	{
		float ph = x + width * pivotH, pv = y + height * pivotV;
		change();
		if (anchored) Place();
		else { x = ph - width * pivotH; y = pv - height * pivotV; }
	}

	void Anchor(float h, float offH, float v, float offV)
	{
		anchored = true;
		anchorH = h; offsetH = offH; anchorV = v; offsetV = offV;
		Place();
	}

	void Place()
	{
		float sw = Screen.width, sh = Screen.height;
		x = anchorH == 0f ? offsetH : anchorH == 1f ? sw - offsetH - width : (sw - width) * 0.5f + offsetH;
		y = anchorV == 0f ? offsetV : anchorV == 1f ? sh - offsetV - height : (sh - height) * 0.5f + offsetV;
	}

	internal void SetTopLeft(float left, float top)
	{
		anchored = false;
		x = left;
		y = top;
	}

	public void pixelsFromTop(int top, int xOffset) { Anchor(0.5f, xOffset, 0f, top); }
	public void pixelsFromTopLeft(int top, int left) { Anchor(0f, left, 0f, top); }
	public void pixelsFromTopRight(int top, int right) { Anchor(1f, right, 0f, top); }
	public void pixelsFromBottom(int bottom, int xOffset) { Anchor(0.5f, xOffset, 1f, bottom); }
	public void pixelsFromBottomLeft(int bottom, int left) { Anchor(0f, left, 1f, bottom); }
	public void pixelsFromBottomRight(int bottom, int right) { Anchor(1f, right, 1f, bottom); }
	public void pixelsFromCenter(int yOffset, int xOffset) { Anchor(0.5f, xOffset, 0.5f, yOffset); }
	public void pixelsFromRight(int yOffset, int right) { Anchor(1f, right, 0.5f, yOffset); }

	// The positionFrom forms take fractions of the screen size.
	public void positionFromTop(float top, float xOffset) { Anchor(0.5f, xOffset * Screen.width, 0f, top * Screen.height); }
	public void positionFromCenter(float yOffset, float xOffset) { Anchor(0.5f, xOffset * Screen.width, 0.5f, yOffset * Screen.height); }
	public void positionFromBottomLeft(float bottom, float left) { Anchor(0f, left * Screen.width, 1f, bottom * Screen.height); }

	public UIAnimation scaleFromTo(float duration, Vector3 start, Vector3 target, Func<float, float> ease)
	{
		return Animate(duration, ease, k => scale = Vector3.Lerp(start, target, k));
	}

	public UIAnimation alphaFromTo(float duration, float start, float target, Func<float, float> ease)
	{
		return Animate(duration, ease, k => alpha = Mathf.Lerp(start, target, k));
	}

	public UIAnimation positionFromTo(float duration, Vector3 start, Vector3 target, Func<float, float> ease)
	{
		return Animate(duration, ease, k => SetTopLeft(Mathf.Lerp(start.x, target.x, k), Mathf.Lerp(start.y, target.y, k)));
	}

	UIAnimation Animate(float duration, Func<float, float> ease, Action<float> apply)
	{
		UIAnimation a = new UIAnimation(this, duration, ease, apply);
		if (!destroyed && toolkit != null) toolkit.animations.Add(a);
		else a.running = false;
		return a;
	}

	public void destroy()
	{
		if (destroyed) return;
		destroyed = true;
		if (toolkit != null)
		{
			toolkit.elements.Remove(this);
			foreach (UIAnimation a in toolkit.animations) if (a.owner == this) a.running = false;
		}
	}

	internal static string FrameName(string file)
	{
		return file != null && file.EndsWith(".png", StringComparison.OrdinalIgnoreCase) ? file.Substring(0, file.Length - 4) : file;
	}
}

/// <summary>A tween of one element's scale, alpha or position, stepped by its toolkit each frame.</summary>
public class UIAnimation
{
	internal readonly UIObject owner;
	readonly float duration;
	readonly Func<float, float> ease;
	readonly Action<float> apply;
	float elapsed;
	bool reversing;
	internal bool running = true;

	/// <summary>When set, the animation plays back to its start once it reaches its end, then finishes.</summary>
	public bool autoreverse;

	internal UIAnimation(UIObject owner, float duration, Func<float, float> ease, Action<float> apply)
	{
		this.owner = owner;
		this.duration = duration;
		this.ease = ease ?? Easing.Linear.easeIn;
		this.apply = apply;
		apply(this.ease(0f));
	}

	internal void Step(float dt)
	{
		if (!running || owner.destroyed) { running = false; return; }
		elapsed += dt;
		float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
		apply(ease(reversing ? 1f - t : t));
		if (t < 1f) return;
		if (autoreverse && !reversing) { reversing = true; elapsed = 0f; }
		else running = false;
	}

	public void stop()
	{
		running = false;
	}

	/// <summary>Yielded by a coroutine: waits until the animation has ended.</summary>
	public IEnumerator chain()
	{
		while (running && !owner.destroyed) yield return null;
	}
}

public class UISprite : UIObject
{
	internal string frame;
	float w = UIToolkit.SpriteSize, h = UIToolkit.SpriteSize;
	readonly Dictionary<string, UISpriteAnimation> spriteAnimations = new Dictionary<string, UISpriteAnimation>();

	internal UISprite(string frame) { this.frame = frame; }

	internal override float baseWidth { get { return w; } }
	internal override float baseHeight { get { return h; } }
	internal override string Describe() { return "sprite " + FrameName(frame); }

	/// <summary>Sets the shown size in pixels (at the current scale).</summary>
	public void setSize(float width, float height)
	{
		Resize(() =>
		{
			w = scale.x != 0f ? width / Mathf.Abs(scale.x) : width;
			h = scale.y != 0f ? height / Mathf.Abs(scale.y) : height;
		});
	}

	public UISpriteAnimation addSpriteAnimation(string name, float frameTime, params string[] frames)
	{
		UISpriteAnimation anim = new UISpriteAnimation(this, frameTime, frames);
		spriteAnimations[name] = anim;
		return anim;
	}

	/// <summary>The game's own addition: starts the animation, whose frames then advance only by playWithoutTimescale_Step(); loopCount -1 loops for ever.</summary>
	public void playSpriteAnimationWithoutTimescale(string name, int loopCount)
	{
		UISpriteAnimation anim;
		if (!spriteAnimations.TryGetValue(name, out anim)) return;
		anim.playWithoutTimescale_flag = true;
		anim.Play(loopCount);
	}
}

public class UISpriteAnimation
{
	readonly UISprite sprite;
	readonly string[] frames;
	int index, direction = 1, loopsLeft;

	public bool loopReverse;
	public bool playWithoutTimescale_flag;
	public bool isPlaying { get; private set; }

	internal UISpriteAnimation(UISprite sprite, float frameTime, string[] frames)
	{
		this.sprite = sprite;
		this.frames = frames ?? new string[0];
	}

	internal void Play(int loopCount)
	{
		if (frames.Length == 0) return;
		index = 0;
		direction = 1;
		loopsLeft = loopCount;
		isPlaying = true;
		sprite.frame = frames[0];
	}

	public void stop()
	{
		isPlaying = false;
	}

	/// <summary>The game's own addition: shows the next frame (wrapping, or turning back when loopReverse is set).</summary>
	public void playWithoutTimescale_Step()
	{
		if (!isPlaying || frames.Length == 0) return;
		int next = index + direction;
		if (next < 0 || next >= frames.Length)
		{
			if (loopsLeft == 0) { isPlaying = false; return; }
			if (loopsLeft > 0) loopsLeft--;
			if (loopReverse) { direction = -direction; next = index + direction; }
			else next = direction > 0 ? 0 : frames.Length - 1;
			if (next < 0 || next >= frames.Length) next = index;
		}
		index = next;
		sprite.frame = frames[index];
	}
}

public class UIButton : UISprite
{
	readonly string normalFrame;

	public UIEdgeOffsets highlightedTouchOffsets;
	public event Action<UIButton> onTouchUp;

	UIButton(string normal, string highlighted) : base(normal)
	{
		normalFrame = normal;
	}

	public static UIButton create(UIToolkit manager, string filename, string highlightedFilename)
	{
		return create(manager, filename, highlightedFilename, 0, 0);
	}

	public static UIButton create(string filename, string highlightedFilename, int xPos, int yPos)
	{
		return create(UIToolkit.First, filename, highlightedFilename, xPos, yPos);
	}

	public static UIButton create(UIToolkit manager, string filename, string highlightedFilename, int xPos, int yPos)
	{
		UIButton b = new UIButton(filename, highlightedFilename);
		b.Attach(manager, 1, xPos, yPos);
		return b;
	}

	internal override string Describe() { return "button " + FrameName(normalFrame); }
	internal override UIEdgeOffsets TouchOffsets { get { return highlightedTouchOffsets; } }
	internal override bool Wants(TouchPhase phase) { return phase == TouchPhase.Ended; }

	internal override void Touch(TouchPhase phase, float px)
	{
		if (onTouchUp != null) onTouchUp(this);
	}
}

public class UIToggleButton : UISprite
{
	readonly string normalFrame, selectedFrame;
	bool _selected;

	public event Action<UIToggleButton, bool> onToggle;

	UIToggleButton(string normal, string selected) : base(normal)
	{
		normalFrame = normal;
		selectedFrame = selected;
	}

	public static UIToggleButton create(UIToolkit manager, string filename, string selectedFilename, string highlightedFilename, int xPos, int yPos)
	{
		UIToggleButton b = new UIToggleButton(filename, selectedFilename);
		b.Attach(manager, 1, xPos, yPos);
		return b;
	}

	/// <summary>Setting it from code shows the state without raising onToggle; a tap flips it and raises onToggle.</summary>
	public bool selected
	{
		get { return _selected; }
		set { _selected = value; frame = value ? selectedFrame : normalFrame; }
	}

	internal override string Describe() { return "toggle " + FrameName(frame) + (_selected ? " selected" : ""); }
	internal override bool Wants(TouchPhase phase) { return phase == TouchPhase.Ended; }

	internal override void Touch(TouchPhase phase, float px)
	{
		selected = !selected;
		if (onToggle != null) onToggle(this, _selected);
	}
}

public class UISlider : UIObject
{
	float _value;

	public UIEdgeOffsets highlightedTouchOffsets;
	public event Action<UISlider, float> onChange;

	UISlider(string knob, string track)
	{
	}

	/// <summary>Made in the first toolkit; the last argument's meaning is not known from the callers and it is ignored.</summary>
	public static UISlider create(string knobFilename, string trackFilename, int xPos, int yPos, UISliderLayout layout, int depth, bool flag)
	{
		UISlider s = new UISlider(knobFilename, trackFilename);
		s.Attach(UIToolkit.First, depth, xPos, yPos);
		return s;
	}

	/// <summary>0..1; setting it from code raises no onChange.</summary>
	public float value
	{
		get { return _value; }
		set { _value = Mathf.Clamp01(value); }
	}

	internal override float baseWidth { get { return UIToolkit.SpriteSize; } }
	internal override float baseHeight { get { return UIToolkit.SpriteSize; } }
	internal override string Describe() { return "slider value=" + _value.ToString("0.00", CultureInfo.InvariantCulture); }
	internal override UIEdgeOffsets TouchOffsets { get { return highlightedTouchOffsets; } }
	internal override bool Wants(TouchPhase phase) { return phase != TouchPhase.Canceled; }

	// The value is where the touch is along the track.
	internal override void Touch(TouchPhase phase, float px)
	{
		float v = width > 0f ? Mathf.Clamp01((px - x) / width) : 0f;
		if (v == _value) return;
		_value = v;
		if (onChange != null) onChange(this, v);
	}
}

/// <summary>A bitmap font on a toolkit; it makes text instances.</summary>
public class UIText
{
	readonly UIToolkit toolkit;

	public UIText(UIToolkit manager, string fontFilename, string textureFilename)
	{
		toolkit = manager;
	}

	public UITextInstance addTextInstance(string text, float xPos, float yPos, float scale, int depth, Color color, UITextAlignMode alignMode)
	{
		return addTextInstance(text, xPos, yPos, scale, depth, color, alignMode, UITextVerticalAlignMode.Top);
	}

	/// <summary>(xPos, yPos) is the point the alignment modes name, e.g. the centre for Center/Middle.</summary>
	public UITextInstance addTextInstance(string text, float xPos, float yPos, float scale, int depth, Color color, UITextAlignMode alignMode, UITextVerticalAlignMode verticalAlignMode)
	{
		UITextInstance t = new UITextInstance(text, color.a);
		t.pivotH = alignMode == UITextAlignMode.Left ? 0f : alignMode == UITextAlignMode.Center ? 0.5f : 1f;
		t.pivotV = verticalAlignMode == UITextVerticalAlignMode.Top ? 0f : verticalAlignMode == UITextVerticalAlignMode.Middle ? 0.5f : 1f;
		t.Attach(toolkit, depth, 0f, 0f);
		t.scale = new Vector3(scale, scale, scale);
		t.SetTopLeft(xPos - t.width * t.pivotH, yPos - t.height * t.pivotV);
		return t;
	}
}

public class UITextInstance : UIObject
{
	string _text;

	internal UITextInstance(string text, float alpha)
	{
		_text = text ?? "";
		this.alpha = alpha;
	}

	public string text
	{
		get { return _text; }
		set { Resize(() => _text = value ?? ""); }
	}

	public float xPos { get { return x; } }
	public float yPos { get { return y; } }

	internal override float baseWidth
	{
		get
		{
			int longest = 0;
			foreach (string line in _text.Split('\n')) longest = Math.Max(longest, line.Length);
			return longest * UIToolkit.CharWidth;
		}
	}

	internal override float baseHeight { get { return _text.Split('\n').Length * UIToolkit.LineHeight; } }
	internal override string Describe() { return "text \"" + _text.Replace("\n", "\\n") + "\""; }
}
