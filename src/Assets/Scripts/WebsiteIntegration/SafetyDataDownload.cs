/*
 * Fills a scrollable text mesh with word-wrapped safety text. Start takes the text cached in
 * PlayerPrefs, waits for SafetyTextDownloader when internet use is on and caches any non-empty
 * result, then splits the text into lines. Update redraws the visible window every frame and
 * drives the scroll bar. It moves the window by a slide amount that drags set and that decays
 * toward zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SafetyDataDownload : MonoBehaviour {

	[SerializeField]
	private bool showNumbers;

    [SerializeField]
    private string fileURL = "https://safetyfeed.example/safetyapp/feed.html";

    [SerializeField]
    private TextMesh textMesh;

    [SerializeField]
    private int charactersPerLineTillNextWordSearch;

    [SerializeField]
    private int maxCharactersPerLine;

    [SerializeField]
    private int linesDisplayedAtOnce;

    [SerializeField]
    private float slideSpeed = 100f;

    [SerializeField]
    private SafetyScrollBar scrollerBar;

	private char newLine { get { return '\n'; } }
	private int numberOfLines { get { return lines.Count; } }
    private List<string> lines;
	private float lineNumberSliderPos;
	private int currentLineIndex;
	private int previousLineIndex;
	private float slideAmount;

    IEnumerator Start() {
        // initialize
        lineNumberSliderPos = currentLineIndex = previousLineIndex = 0;
        lines = new List<string>();
        // access live webdata
        string savedWebData = "Welcome To Appy Student";
        // The cached text is used whenever internet use is off or the downloaded message is empty.
        // The first run seeds the default into the cache.
        if (PlayerPrefs.HasKey("savedWebData")) {
            savedWebData = PlayerPrefs.GetString("savedWebData");
        } else {
            PlayerPrefs.SetString("savedWebData", savedWebData);
        }
        string stringToUse = savedWebData;
        if (Settings.Instance.UseInternet) {
            // Yielding null rechecks once per frame. Update runs meanwhile with an empty list and
            // draws nothing.
            while (SafetyTextDownloader.Instance.DownloadingMessage) {
                yield return null;
            }
            if (SafetyTextDownloader.Instance.DownloadedMessage != string.Empty) {
                stringToUse = SafetyTextDownloader.Instance.DownloadedMessage;
                PlayerPrefs.SetString("savedWebData", stringToUse);
            }
        }
        stringToUse = stringToUse.Replace("[DHR]", "=======================");
        stringToUse = stringToUse.Replace("[HR]", "-----------------------");
        // Factor string into lines (if needed)
        string currentString = stringToUse;
        int breakOutCounter = default(int);
        // Text longer than charactersPerLineTillNextWordSearch is cut at a newline within
        // maxCharactersPerLine, or else at the first space from the search start. With 20 and 30
        // and a first space at 24, the line is 24 characters and the rest keeps that space.
        while(currentString.Length > charactersPerLineTillNextWordSearch)
        {
            breakOutCounter ++;
            // look out to prevent loop
            if(breakOutCounter == 2000)
            {
                Debug.Log("BREAKOUT");
                break;
            }
            // find new lines char
            int indexOfNewLine = currentString.IndexOf(newLine);
            string nextString;
            if(indexOfNewLine != -1 && indexOfNewLine <= maxCharactersPerLine)
            {
                nextString = currentString.Substring(indexOfNewLine + 1);
                currentString = currentString.Remove(indexOfNewLine);
            }
            else  // search for space
            {
                bool hiphen = false;
                int indexOfNextSpace = findNextSpace(charactersPerLineTillNextWordSearch, currentString);
                if(indexOfNextSpace >= maxCharactersPerLine)
                {
                    indexOfNextSpace = maxCharactersPerLine;
                    hiphen = true;
                }
                nextString = currentString.Substring(indexOfNextSpace);
                currentString = currentString.Remove(indexOfNextSpace);
                // The hyphen goes at the start of the carried-over text, and addLineToList does
                // not trim it.
                nextString = hiphen ? "-" + nextString : nextString;
            }
            addLineToList(currentString, lines);
            currentString = nextString;
        }
        addLineToList(currentString, lines);

        displayLines(0);
    }

    void displayLines(int startingLine)
    {
        if(startingLine < 0)
            return;
        if(lines.Count == 0)
            return;
        string newString = string.Empty;
        int numberOfLinesToPrint = linesDisplayedAtOnce;
        if(startingLine >= lines.Count)
            startingLine = lines.Count - 1;
        // Near the end the window shrinks rather than shifts, so fewer than linesDisplayedAtOnce
        // lines may show.
        if(startingLine + numberOfLinesToPrint >= lines.Count)
            numberOfLinesToPrint = lines.Count - startingLine;
        for (int i = 0; i < numberOfLinesToPrint; i++)
        {
            // The number shown is the position in the window, starting at 0, not the line's index
            // in the list.
            if(showNumbers)
                newString += i + lines[i + startingLine] + newLine;
            else
                newString += lines[i + startingLine] + newLine;
        }
        textMesh.text = newString;
    }

    int findNextSpace(int currentPos, string line)
    {
        char[] charArray = line.ToCharArray();
        while(currentPos < charArray.Length)
        {
            if(charArray[currentPos] == ' ')
                return currentPos;
            currentPos++;
        }
        return currentPos;
    }

    void addLineToList(string line, List<string> lines)
    {
        // Strips leading newlines and spaces, such as the space left at the front of text carried
        // over from a word break.
        string lineToBeAdded = line.TrimStart(newLine, ' ');
        lines.Add(lineToBeAdded);
    }

    void Update() {
        displayLines(currentLineIndex);
        // update slider
        int scrollPosMax = lines.Count - linesDisplayedAtOnce;
        scrollPosMax = scrollPosMax < 0 ? 0 : scrollPosMax;
        scrollerBar.UpdateScrollPosition(lineNumberSliderPos, scrollPosMax);

        // calculate
        previousLineIndex = currentLineIndex;
        // The slide amount is applied every frame and then shrinks toward zero by 1 per second, so
        // a drag coasts: 0.5 lines per frame dies out within half a second.
        lineNumberSliderPos += slideAmount;
        // check bounds
        lineNumberSliderPos = Mathf.Clamp(lineNumberSliderPos, 0f, (float)(numberOfLines - linesDisplayedAtOnce));
        currentLineIndex = (int)(lineNumberSliderPos + 0.5f);
        // apply
        slideAmount = Mathf.MoveTowards(slideAmount, 0, Time.deltaTime);
    }

    void OnTouchMoved(TouchInfo info) {
        // Upward drags give a positive amount and move toward later lines.
        slideAmount = info.DeltaTouchPosition.y * UnityEngine.Time.deltaTime * slideSpeed;
        NoticeBoardControl.NBCamera.ViewSafetyWithoutArrows();
    }

    void OnTouchDown(TouchInfo t) {
        // The camera component stays disabled until OnAnyEndedTouch enables it again and returns
        // it to the safety view.
        NoticeBoardControl.NBCamera.enabled = false;
    }

    void OnAnyEndedTouch(TouchInfo info) {
        NoticeBoardControl.NBCamera.enabled = true;
        NoticeBoardControl.NBCamera.ViewSafetyWithoutArrows();
    }
}
