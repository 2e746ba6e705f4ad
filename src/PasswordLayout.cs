/*
 * Holds one physical arrangement of the password spinners and switches its display between the off
 * and on states. Init() copies each SelectableAssignment into the parent selectable's Children at
 * its index. Init(characterValues) gives spinner i the i-th list of allowed characters.
 * GetCurrentWord joins each spinner's current character in list order.
 */
using Assets.Scripts.Components;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class PasswordLayout : MonoBehaviour
{
    public List<CharSpinner> Spinners;
    public GameObject DisplayOn;
    public GameObject DisplayOff;

    public PasswordComponent ParentModule;
    public Selectable ParentModuleSelectable;
    public List<SelectableAssignment> SelectableAssignments;

    public void Init()
    {
        AssignSelectables();
    }

    private void AssignSelectables()
    {
        foreach(SelectableAssignment assignment in SelectableAssignments)
        {
            // Writes into slots of the existing Children array; an Index outside its length
            // throws.
            ParentModuleSelectable.Children[assignment.Index] = assignment.Selectable;
        }
    }

    void Start()
    {
        // Disable the renderer
        foreach (CharSpinner spinner in Spinners)
        {
            // Spinner characters stay hidden until Activate turns the renderers on.
            spinner.Display.GetComponent<Renderer>().enabled = false;
        }
        DisplayOff.SetActive(true);
        DisplayOn.SetActive(false);
    }

    public void Activate()
    {
        // Enable the renderer
        foreach(CharSpinner spinner in Spinners)
        {
            spinner.Display.GetComponent<Renderer>().enabled = true;
        }
        DisplayOff.SetActive(false);
        DisplayOn.SetActive(true);
    }

    public void Init(List<List<char>> characterValues)
    {
        // Set up the spinners
        for(int i=0; i<Spinners.Count; i++)
        {
            // Each spinner gets its own copy of its list; characterValues must have at least as
            // many entries as there are spinners.
            Spinners[i].Options = new List<char>(characterValues[i]);
            Spinners[i].UpdateDisplay();
        }
    }

    public string GetCurrentWord()
    {
        string currentChars = string.Empty;
        foreach(CharSpinner spinner in Spinners)
        {
            currentChars += spinner.GetCurrentChar();
        }
        if(Localization.IsCurrentLanguageRTL())
        {
            // In right-to-left languages the joined characters are reversed before the word is
            // returned for comparison.
            currentChars = Localization.ReverseWord(currentChars);
        }
        return currentChars;
    }
}
