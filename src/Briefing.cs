/*
 * Reads a story text resource named after the current scene and splits it into pages. Each page
 * has a speaker name, a portrait sprite, body text, an optional sound clip and a skip-target flag,
 * and gets one page object under the container. Start parses the lines into five parallel lists
 * indexed by page, then instantiates the pages, showing only the first and playing its clip. Next
 * and Skip hide the current page and show a later one through ChangeToPage, which shares
 * currentPage and pageList with Start. Once the pages run out, it loads the scene whose name comes
 * before "_briefing".
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
public class Briefing : MonoBehaviour
{

    public List<string> briefingList = new List<string>( );
    public List<string> spriteList = new List<string>( );
    public List<string> nameList = new List<string>( );
    public List<string> soundList = new List<string>( );
	/// <summary>
	/// Marks the pages that Skip may jump to; a "{" line sets the flag on the page being built.
	/// </summary>
	public List<bool> skipList = new List<bool>();
    public GameObject container;
    public GameObject pagePrefab;
    public string defaultSpriteName;
    public string defaultName;
    /// <summary>
    /// Indexes pageList and the parallel lists; ChangeToPage may set it to pageList.Count just
    /// before loading the next scene.
    /// </summary>
    int currentPage = 0;
    CrossLevelAudio crossLevelAudio;
    List<GameObject> pageList = new List<GameObject>();
    void Start( ) {
        crossLevelAudio = GameObject.FindGameObjectWithTag( "GlobalScripts" ).GetComponent<CrossLevelAudio>();
        TextAsset tex = ( TextAsset )Resources.Load( "Story/" + Application.loadedLevelName );
        StringReader reader = new StringReader( tex.text );
        string line;
        briefingList = new List<string>( );
        spriteList = new List<string>( );
        nameList = new List<string>( );
        // Page 0 starts as an empty slot so the first "-" line has somewhere to write; further
        // slots come only from the check below.
        briefingList.Add( string.Empty );
        spriteList.Add( string.Empty );
        nameList.Add( string.Empty );
        soundList.Add( string.Empty );
		skipList.Add(false);
        // Counts the "-" lines read so far, so it is the slot of the page now being built, and
        // textIndex - 1 is the page that last got text.
        int textIndex = 0;
        bool newText = false;
        string currentName = string.Empty;
        string currentSprite = string.Empty;
        while( ( line = reader.ReadLine( ) ) != null ) {
            if( line.Length > 0 ) {
                char first = line[ 0 ];
                // Lines starting with "/" are comments in the story file and are dropped here,
                // before the switch.
                if( !first.Equals( '/' ) ) {
                    // The next slot is added only when a line of the next page follows a "-"
                    // entry, so a trailing "-" or its plain and ">" lines add no blank page. "~"
                    // and "{" lines after a "-" therefore mark the following page.
                    if( newText && "=%-~{".IndexOf( first ) >= 0 ) {
                        briefingList.Add( string.Empty );
                        spriteList.Add( string.Empty );
                        nameList.Add( string.Empty );
                        soundList.Add( string.Empty );
						skipList.Add(false);
                        newText = false;
                    }
                    // Written on every line with a slot, so the "-" line stores the name and
                    // sprite set by earlier "=" and "%" lines.
                    if( textIndex < nameList.Count ) {
                        nameList[ textIndex ] = currentName;
                        spriteList[ textIndex ] = currentSprite;
                    }
                    // Example: "=Guide", "-Hello", "world", "-Bye" give page 0 the name Guide and
                    // text "Hello\nworld", and page 1 the text "Bye", also named Guide because
                    // currentName carries over.
                    switch( first ) {
                    case '#':
                        defaultName = line.Substring( 1 );
                        break;
                    case '@':
                        defaultSpriteName = line.Substring( 1 );
                        break;
                    case '=':
                        currentName = line.Substring( 1 );
                        break;
                    case '%':
                        currentSprite = line.Substring( 1 );
                        break;
                    case '-':
                        briefingList[ textIndex ] = line.Substring( 1 );
                        newText = true;
                        textIndex++;
                        break;
                    case '>':
                        // A ">" line adds an empty line to the previous page's text.
                        if( textIndex > 0 ) {
                            briefingList[ textIndex - 1 ] += "\n";
                        }
                        break;
                    case '/':
                        break;
                    case '~':
                        soundList[ textIndex ] = line.Substring( 1 );
                        break;
					case '{':
						skipList[ textIndex ] = true;
						break;
                    default:
                        if( textIndex > 0 ) {
                            briefingList[ textIndex - 1 ] += "\n" + line;
                        }
                        break;
                    }
                }
            }
        }
        bool isFirstPage = true;
        for (int i = 0; i < briefingList.Count; i++) {
            string text = briefingList[ i ];
            // An empty sprite or name falls back to the defaults set by "@" and "#" lines.
            string spriteName = spriteList[ i ] == string.Empty ? defaultSpriteName : spriteList[ i ];
            string nameField = nameList[ i ] == string.Empty ? defaultName : nameList[ i ];
            GameObject clone = ( GameObject )Instantiate( pagePrefab );

            // pagePrefab must have children named Title, FaceSprite and Text carrying these NGUI
            // components.
            UILabel title = clone.transform.FindChild( "Title" ).GetComponent<UILabel>( );
            UISprite picture = clone.transform.FindChild( "FaceSprite" ).GetComponent<UISprite>( );
            UILabel body = clone.transform.FindChild( "Text" ).GetComponent<UILabel>();
            title.text = nameField;
            picture.spriteName = spriteName;
            body.text = text;

            clone.transform.parent = container.transform;
            // Scale is reset after reparenting, since setting the parent this way keeps the world
            // scale rather than the local one.
            clone.transform.localScale = new Vector3( 1, 1, 1 );
            pageList.Add( clone );

            // Only the first page stays active; ChangeToPage toggles the rest later.
            if (!isFirstPage) {

                clone.SetActive( false );
            }
            isFirstPage = false;
        }
        // currentPage is still 0 here, so only page 0's clip plays when the scene loads.
        if( soundList[ currentPage ] != string.Empty ) {
            string clip = soundList[ currentPage ];
            crossLevelAudio.PlayClip( clip, 0.5f );
        }
    }

    void Update( ) {
    }
    public void Next( ) {
        ChangeToPage( currentPage + 1 );
    }
    /// <summary>
    /// Hides the old page before changing the index; past the last page, the scene name minus its
    /// "_briefing" suffix is loaded, e.g. "level1_briefing" loads "level1".
    /// </summary>
    void ChangeToPage( int page_num ) {
        pageList[ currentPage ].SetActive( false );
        currentPage = page_num;
        if( currentPage < pageList.Count ) {

            pageList[ currentPage ].SetActive( true );
            if( soundList[ currentPage ] != string.Empty ) {
                string clip = soundList[ currentPage ];
                crossLevelAudio.PlayClip( clip, 0.5f );
            }
        } else {
            string level = Application.loadedLevelName;
            string nextLevel = level.Substring( 0, level.IndexOf( "_briefing" ) );
            Application.LoadLevel( nextLevel );
        }
    }

	/// <summary>
	/// Jumps to the nearest later page flagged by "{", or leaves the briefing the same way
	/// ChangeToPage does when none follows.
	/// </summary>
	public void Skip () {
		for (int i = currentPage + 1; i < pageList.Count; i++) {
			if (skipList[i]) {
				Debug.Log("we can skip to " + i);
				ChangeToPage(i);
				return;
			}
		}
        string level = Application.loadedLevelName;
        string nextLevel = level.Substring( 0, level.IndexOf( "_briefing" ) );
        Application.LoadLevel( nextLevel );
	}
}
