/// <summary>
/// 画面全体のフェード（ADVFadeと同じもの。Fade.Instance で ADVFade.Instance を使う）
/// </summary>
public class Fade : ADVFade
{
}
