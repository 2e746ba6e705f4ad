using System;
using System.Collections.Generic;
using UnityEngine;


namespace Assets.Scripts.Components {
    /// <summary>
    /// Wrapper class for the invisible walls layout. Contains a list of button/selectable assignment objects that allow
    /// different layouts for the Module to be created without needing to create new prefabs for each layout. It simply
    /// assigns the proper KeypadButton and Selectable references to their matching indices. Fortunately, the Selectables 
    /// and the Buttons already have matching indices.
    /// </summary>
    public class InvisibleWallsLayout : MonoBehaviour {

        public InvisibleWallsComponent ParentModule;
        public Selectable ParentModuleSelectable;

        public List<ButtonAssignment> ButtonAssignments;
        public List<SelectableAssignment> SelectableAssignments;

        public GameObject ScreenOn;
        public GameObject ScreenOff;

        /// <summary>
        /// Initialize the module by assigning the buttons and selectables.
        /// </summary>
        public void Init() {
            AssignButtons();
            AssignSelectables();

            // This call must come after AssignButtons, since InitButtons gives indices and parents
            // to whatever now sits in Buttons.
            ParentModule.InitButtons();
        }

        /// <summary>
        /// Assigns the buttons.
        /// </summary>
        private void AssignButtons() {
            foreach( ButtonAssignment ba in ButtonAssignments) {
                // This overwrites an existing slot. Buttons must already hold an entry at every
                // Index, or the assignment throws.
                ParentModule.Buttons[ba.Index] = ba.KeypadButton;
            }
        }

        /// <summary>
        /// Assigns the selectables used for touch input.
        /// </summary>
        private void AssignSelectables() {
            foreach( SelectableAssignment sa in SelectableAssignments) {
                // The Selectable indices have to line up with the button indices so that
                // navigation and pressing stay on the same direction.
                ParentModuleSelectable.Children[sa.Index] = sa.Selectable;
            }
        }
    }
}
