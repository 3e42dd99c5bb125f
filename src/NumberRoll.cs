/*
 * Shows an odometer-style row of m_Count digits that roll upward. Each digit column has three
 * stacked labels: above, shown and below. Update slides the shown and below labels up; when the
 * below label reaches the center the three rotate and the new below label gets the next digit. ADD
 * queues steps on the rightmost digit, and a wrap from 9 to 0 passes a step to the digit on its
 * left.
 */
using UnityEngine;

public class NumberRoll : MonoBehaviour
{
    //0~9 滚动
    public byte m_Count;
    public float m_Width;
    public float m_Height;
    public float m_Speed;

    public Color m_Color;
    public Font m_Font;
    public UIFont m_UIFont;
    public int m_FontSize;
    public UILabel.Effect m_Effect;

    private UILabel[,] m_labelArr;
    private bool[] m_Update;
    private int[] m_Num;

    void Awake()
    {
        GameObject temp = new GameObject();
        UILabel newNum = temp.AddComponent<UILabel>();

        if (m_Font != null)
        {
            newNum.trueTypeFont = m_Font;
        }

        if (m_UIFont != null)
        {
            newNum.bitmapFont = m_UIFont;
        }

        newNum.fontSize = m_FontSize;
        newNum.effectStyle = m_Effect;
        newNum.color = m_Color;
        // m_labelArr[digit, slot] uses slot 0 for above, 1 for shown and 2 for below; m_Num counts
        // the steps each digit still has to roll, and m_Update flags the digits that are moving.
        m_labelArr = new UILabel[ m_Count , 3 ];
        m_Update = new bool[ m_Count ];
        m_Num = new int[ m_Count ];

        for ( int numPos = 0; numPos < m_Count; numPos++ )
        {
            for ( int i = 0; i < 3; i++ )
            {
                UILabel num = Instantiate( newNum ) as UILabel;
                num.transform.parent = transform;
                num.transform.localScale = Vector3.one;
                // Centers the row: 3 digits of width 20 get x values -20, 0, 20, and 4 digits get
                // -30, -10, 10, 30.
                num.transform.localPosition = new Vector3( ( m_Count % 2 == 1 ) ? ( numPos - m_Count / 2 ) * m_Width : ( ( numPos - m_Count / 2 ) + 0.5f ) * m_Width , m_Height - i * m_Height );
                int numText = i - 1;
                num.text = numText.ToString();
                m_labelArr[ numPos , i ] = num;
            }
        }

        DestroyImmediate( temp );
    }


    /// <summary>
    /// Adds steps only to the rightmost digit; e.g. ADD(12) from 0 rolls it twelve times, its tenth
    /// step wraps to 0 and passes one step to the tens digit, and the row ends at 12.
    /// </summary>
    public void ADD( int num )
    {
        if ( num == 0 )
        {
            return;
        }

        m_Num[ m_Count - 1 ] += num;
        m_Update[ m_Count - 1 ] = true;
    }

    void Update()
    {
        for ( int u = m_Count - 1; u >= 0; u-- )
        {
            if ( m_Update[ u ] )
            {
                float x = m_labelArr[ u , 2 ].transform.localPosition.x;
                float y = m_labelArr[ u , 2 ].transform.localPosition.y;
                float varY = Time.deltaTime * m_Speed;
                // Once the below label would reach or pass the center, both moving labels snap to
                // their final positions so no step overshoots.
                bool isreset = ( y + varY >= 0 );
                m_labelArr[ u , 2 ].transform.localPosition = new Vector3( x , isreset ? 0 : ( y + varY ) );
                float y2 = m_labelArr[ u , 1 ].transform.localPosition.y;
                m_labelArr[ u , 1 ].transform.localPosition = new Vector3( x , isreset ? m_Height : ( y2 + varY ) );

                if ( isreset )
                {
                    m_labelArr[ u , 0 ].transform.localPosition = new Vector3( x , -m_Height );
                    UILabel temp = m_labelArr[ u , 0 ];
                    m_labelArr[ u , 0 ] = m_labelArr[ u , 1 ];
                    m_labelArr[ u , 1 ] = m_labelArr[ u , 2 ];
                    m_labelArr[ u , 2 ] = temp;
                    // The old slot-2 label is now the shown one, and its digit decides the next
                    // label below, e.g. shown 9 gives 0.
                    byte numCur = byte.Parse(m_labelArr[u, 1].text);
                    int numNext = ( numCur + 1 ) % 10;
                    m_labelArr[ u , 2 ].text = numNext.ToString();

                    m_Num[ u ]--;

                    // The rightmost digit just wrapped to 0, which needs m_Count of at least 2.
                    // The loop then passes a step left from any digit showing 9 that still has
                    // steps queued.
                    if ( numCur == 0 && u == m_Count - 1 )
                    {
                        m_Num[ m_Count - 2 ]++;
                        m_Update[ m_Count - 2 ] = true;

                        for ( int i = m_Count - 2; i > 0; i-- )
                        {
                            byte thisNum = byte.Parse(m_labelArr[i, 1].text);

                            if ( thisNum == 9 && m_Num[ i ] != 0 )
                            {
                                m_Num[ i - 1 ]++;
                                m_Update[ i - 1 ] = true;
                            }
                        }
                    }

                    if ( m_Num[ u ] == 0 )
                    {
                        m_Update[ u ] = false;
                    }

                }
            }
        }
    }
}
