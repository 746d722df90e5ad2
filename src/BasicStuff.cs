/*
 * Exposes a static array holding only the double-quote character, for trimming strings.
 */
using UnityEngine;

public class BasicStuff : MonoBehaviour
{
    public static char[] trim_char_arry = { '"' };
   
}
