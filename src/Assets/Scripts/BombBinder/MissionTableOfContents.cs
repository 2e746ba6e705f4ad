/*
 * Wraps one table-of-contents metadata record together with the page objects built for it. Init
 * stores the record and has the page manager create the pages, and ClearPages destroys their game
 * objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.BombBinder
{
  public class MissionTableOfContents
  {
    public string ToCID { get { return tocData.ID; } }
    public string DisplayNameTerm { get { return tocData.DisplayNameTerm; } }
    public List<MissionTableOfContentsPage> Pages { get; protected set; }

    public void Init(MissionTableOfContentsPageManager parent, TableOfContentsMetaData tocData,
                     Selectable parentSelectable, bool isMissionList)
    {
      this.tocData = tocData;
      Pages = parent.CreatePages(tocData, parentSelectable, isMissionList);
    }

    public void ClearPages()
    {
      if (Pages != null)
      {
        // The list is not emptied here, so Pages still refers to the destroyed objects until Init
        // assigns a new list.
        for (int i = Pages.Count - 1; i >= 0; i--)
        {
          UnityEngine.Object.Destroy(Pages[i].gameObject);
        }
      }
    }

    protected TableOfContentsMetaData tocData;
  }
}
