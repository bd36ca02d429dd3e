using UnityEngine;
using System.Xml.Serialization;


/// <summary>
/// One localized system string row from XML; index identifies the row and each property holds one
/// language's text.
/// </summary>
public class xmlSystemStrings
{
    public int index { get; set; }
	// 한글
	public string str_kr { get; set; }
	// 영어
	public string str_en { get; set; }
	// 일본어
	public string str_jp { get; set; }
	// 중국어(정체)
	public string str_cn_kan { get; set; }
	// 중국어(간체)
	public string str_cn_simp { get; set; }
	// 러시아어
	public string str_ru { get; set; }
	// 인도네시아어
	public string str_id { get; set; }
	// 스페인어
	public string str_es { get; set; }
	// 포르투갈어
	public string str_pt { get; set; }
	// 독일어
	public string str_de { get; set; }
	// 프랑스어
	public string str_fr { get; set; }
	// 베트남어
	public string str_vi { get; set; }
	// 아랍어
	public string str_ar { get; set; }
}
