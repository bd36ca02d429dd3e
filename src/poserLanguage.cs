/// <summary>
/// Values run 0 to 13 in declaration order, so reordering members changes their integer values.
/// </summary>
public enum poserLanguage
{
    Korean                              = 0,
    English                             ,
    Japanese                            ,
    ChineseSimplified                   ,
    ChineseTraditional                  ,
    Indonesian                          ,
    Russian                             ,
    German                              ,
    Spanish                             ,
    Portuguese                          ,
    Polish                              ,
    French                              ,
    Vietnamese                          ,
    Arabic
}
