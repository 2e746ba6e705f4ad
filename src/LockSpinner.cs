/*
 * Interactive digit wheel whose Value runs from 0 to 9 and wraps, shown in a TextMesh. Up and Down
 * step it and fire OnValueChanged.
 */
using UnityEngine;
using BombGame;

public class LockSpinner : InteractiveObject
{
    public TextMesh Text;
    public VoidDelegate OnValueChanged;

    public int Value { get; protected set; }

    protected void Awake()
    {
        Value = 0;
        UpdateText();
    }

    public override bool HandleDirection(Direction direction)
    {
        base.HandleDirection(direction);

        bool changed = false;
        switch (direction)
        {
            case Direction.Up:
                // 9 stepped up becomes 10 and wraps to 0.
                ++Value;
                if (Value > 9)
                {
                    Value -= 10;
                }
                changed = true;
                break;
            case Direction.Down:
                // 0 stepped down becomes -1 and wraps to 9.
                --Value;
                if (Value < 0)
                {
                    Value += 10;
                }
                changed = true;
                break;
        }
        UpdateText();

        if (changed && OnValueChanged != null)
        {
            OnValueChanged.Invoke();
        }

        // Returns false for every direction, ignoring the base result. Other directions leave
        // Value unchanged and fire no callback.
        return false;
    }

    protected void UpdateText()
    {
        Text.text = Value.ToString();
    }
}
