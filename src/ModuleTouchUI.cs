/*
 * AbstractUI subclass adding two show-delay constants, both zero.
 */
using UnityEngine;

public class ModuleTouchUI : AbstractUI {

    public const float SHOW_DELAY_FROM_MODULE = 0f;
    public const float SHOW_DELAY_FROM_BOMB = 0f;

}
