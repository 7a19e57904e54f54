/*
 * Plays timed captions: Start runs the start set and Over runs the over set, one entry every 3
 * seconds. After the last over entry, it sets End_b on the main camera's Mrak, which starts the
 * fade to the next scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tit : MonoBehaviour
{
  public TextMesh[] _text;
  public Color[] _start_c;
  public string[] _start_n;
  /// <summary>
  /// Each set's three arrays are read by the same index, so neither string array may be shorter
  /// than its color array.
  /// </summary>
  public string[] _start_t;
    
    public Color[] _over_c;
    public string[] _over_n;
    public string[] _over_t;

  private void Start(){
    StartCoroutine(Sms_start(0));
  }
    

  IEnumerator Sms_start(int _i){
    if(_i < _start_c.Length){
      Text_f(_start_c[_i],_start_n[_i],_start_t[_i]);
      yield return new WaitForSeconds(3f);
      _i = _i + 1;
      StartCoroutine(Sms_start(_i));
    }
  }

    public void Over(){
    StartCoroutine(Sms_over(0));
  }

    

  IEnumerator Sms_over(int _i){
    if(_i < _over_c.Length){
      Text_f(_over_c[_i],_over_n[_i],_over_t[_i]);
      yield return new WaitForSeconds(3f);
      _i = _i + 1;
      StartCoroutine(Sms_over(_i));
    } else {
        Camera.main.GetComponent<Mrak>().End_b = true;
    }
  }

    /// <summary>
    /// Only _text[0] is recolored; names fill meshes 0 to 4 and text fills 5 to 9, so _text needs
    /// at least ten entries.
    /// </summary>
    public void Text_f(Color _c, string _n, string _t){
        _text[0].color = _c;
        for(int i = 0; i < 5; i++){
        _text[i].text = _n;  
        }
        for(int i = 5; i < 10; i++){
        _text[i].text = _t; 
        }
        StartCoroutine(DelText());
    }

    IEnumerator DelText(){
        yield return new WaitForSeconds(3f);
        for(int i = 0; i < 10; i++){
        _text[i].text = string.Empty; 
        }
    }


}
