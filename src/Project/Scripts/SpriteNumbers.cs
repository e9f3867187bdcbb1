using System.Collections.Generic;
using UnityEngine;

public class SpriteNumbers : MonoBehaviour {

    [SerializeField]
    UISprite m_BaseNumber;
    /// <summary>
    /// Last value passed to SetNumber; starts at 0.
    /// </summary>
    int m_Number;
    [SerializeField]
    ALIGN m_Align = ALIGN.CENTER;

    public enum ALIGN {
        LEFT,
        CENTER,
        RIGHT
    }

    /// <summary>
    /// Clones of m_BaseNumber, one per shown digit, with index 0 holding the ones digit.
    /// </summary>
    List<UISprite> m_Numbers = new List<UISprite>( );

    public int Number {
        get { return m_Number; }
        set { SetNumber( value ); }
    }

    void Start( ) {
        // The template stays hidden, and only its clones display digits.
        m_BaseNumber.gameObject.SetActive( false );
    }

    void Update( ) {
    }

    public void SetNumber( int number ) {
        // The empty-list check forces the first build even when the value equals the stored 0.
        if ( m_Number != number || m_Numbers.Count == 0 ) {
            m_Number = number;

            // Digits are read lowest first, so values above 99999 show only their lowest five
            // digits.
            int max = 5;
            int count = 0;
            for ( int i = 0; i < max; ++i ) {
                int num = number % 10;
                if ( m_Numbers.Count <= i ) {
                    if ( m_BaseNumber.gameObject.activeSelf ) {
                        m_BaseNumber.gameObject.SetActive( false );
                    }

                    GameObject obj = Object.Instantiate( m_BaseNumber.gameObject ) as GameObject;
                    obj.transform.SetParent( m_BaseNumber.transform.parent, false );
                    obj.SetActive( true );
                    m_Numbers.Add( obj.GetComponent<UISprite>( ) );
                }

                // Replaces the last character of the sprite name with the digit, so sprite names
                // must end in one digit character.
                string name = m_Numbers[i].spriteName.Substring( 0, m_Numbers[i].spriteName.Length - 1 );
                name += num.ToString( );
                m_Numbers[i].spriteName = name;

                count++;

                number /= 10;
                // The check follows the first pass, so 0 still yields one digit.
                if ( number == 0 ) break;
            }

            int width = m_BaseNumber.width;
            int totalWidth = width * count;
            // Walking down from the top index means RemoveAt never shifts an entry that has not
            // been visited yet.
            for ( int i = max - 1; i >= 0; --i ) {
                if ( i < count ) {
                    //歯抜けでもリストの順番に依存できるように共通の位置から計算する
                    float left = totalWidth / 2 - width / 2 - width * i;
                    if ( m_Align == ALIGN.LEFT ) {
                        // Left alignment puts the same digits at 50, 30 and 10, so they span 0 to
                        // totalWidth.
                        left = totalWidth - width / 2 - i * width;
                    }
                    else if ( m_Align == ALIGN.RIGHT ) {
                        // Right alignment gives -10, -30 and -50, so the digits end at the origin.
                        left = -width / 2 - i * width;
                    }
                    m_Numbers[i].transform.localPosition = new Vector3( left, 0.0f, 0.0f );
                }
                else if ( i < m_Numbers.Count ) {
                    if ( m_Numbers[i] != null ) {
                        // Sprites beyond the digit count are destroyed, so a shorter number leaves
                        // no stale digits.
                        Object.Destroy( m_Numbers[i].gameObject );
                        m_Numbers.RemoveAt( i );
                    }
                }
            }
        }
    }
}
