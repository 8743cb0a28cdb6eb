/*
 * Holds the menu's modifier categories in order. BuildNavigation links each category to its
 * neighbours so a focused option can jump between categories, and selecting a category focuses its
 * firstItem.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class ModifiersList : MonoBehaviour
{
    [Serializable]
    public class ModifierCategoryGroup
    {
        public string   id;
        public bool     ballModifier;
    }

    [Serializable]
    public class ModifierCategory
    {
        public string name;
        public bool ballModifier;
        public string[] modifierCategoryIDs;

        public ModifierCategoryGroup[] modifierCategories;

        /// <summary>
        /// Set outside this class; Select does nothing while it is null.
        /// </summary>
        [HideInInspector] public Selectable firstItem;

        /// <summary>
        /// Filled only by BuildNavigation; the first category has no previous and the last has no
        /// next.
        /// </summary>
        [NonSerialized] public ModifierCategory previous;
        [NonSerialized] public ModifierCategory next;

        public void Select() {
            if ( firstItem != null ) {
                firstItem.Select();
            }
        }

        public void SelectPrevious() {
            if ( previous != null ) {
                previous.Select();
            }
        }

        public void SelectNext() {
            if ( next != null ) {
                next.Select();
            }
        }
    }

    public static ModifiersList instance;

    public List<ModifierCategory> categories;

    /// <summary>
    /// Each Awake overwrites the static instance, so the last one to wake is kept.
    /// </summary>
    public void Awake() {
        instance = this;
    }

    // Called By Scene After Load
	public void BuildNavigation() {
		// For example, with three categories, 0 and 1 are linked both ways, as are 1 and 2, while
		// 0.previous and 2.next stay null.
		for ( int i=0; i<categories.Count; i++ ) {
			if ( i > 0 ) {
				categories[i].previous = categories[i-1];
			}
			if ( i < categories.Count-1 ) {
				categories[i].next = categories[i+1];
			}
		}
	}
}
