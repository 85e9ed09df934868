/*
 * Keeps each interface text in four languages under a key. SetLanguage picks the language by
 * parsing a Languages name, and GetText uses that language's enum value as the index into the
 * key's array. The chosen language is static and shared by every caller.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The game's texts in each of the Languages, in their order: TR, PT, KR, EN.
/// </summary>
public class LanguageTexts
{
    /// <summary>
    /// Each array follows the order of Languages: TR at 0, PT, KR, then EN at 3. A new language
    /// needs an entry added to every array at its enum position.
    /// </summary>
    private static readonly Dictionary<string, string[]> texts = new Dictionary<string, string[]>
    {
        { "MoveSpeed", new[] { "Hareket Hızı", "Velocidade", "이동 속도", "Move Speed" } },
        { "BulletSpeed", new[] { "Mermi Hızı", "Velocidade da Bala", "총알 속도", "Bullet Speed" } },
        { "ReloadBullet", new[] { "Yeniden Doldurma", "Recarga", "재장전", "Reload" } },
        { "BulletDamage", new[] { "Mermi Hasarı", "Dano da Bala", "총알 피해", "Bullet Damage" } },
        { "HealthRegain", new[] { "Can Yenileme", "Regeneração de Vida", "체력 회복", "Health Regain" } },
        { "MaxHealth", new[] { "Maksimum Can", "Vida Máxima", "최대 체력", "Max Health" } },
        { "RewardedVideo", new[] { "Video izle, 10. seviyeden başla", "Assista a um vídeo e comece no nível 10", "동영상을 보고 레벨 10에서 시작", "Watch a video, start at level 10" } },
        { "UpgradeTank", new[] { "Tankını Geliştir", "Melhore seu Tanque", "탱크 업그레이드", "Upgrade Your Tank" } },
        { "toMove", new[] { "Hareket etmek için", "Para mover", "이동하려면", "To move" } },
        { "toRotate", new[] { "Dönmek ve ateş etmek için", "Para girar e atirar", "회전하고 발사하려면", "To turn and fire" } },
        { "RateTitle", new[] { "Bizi Değerlendir", "Avalie-nos", "평가해 주세요", "Rate Us" } },
        { "RateMessage", new[] { "Oyunu sevdiysen bize puan verir misin?", "Se você gosta do jogo, pode nos avaliar?", "게임이 마음에 드셨다면 평가해 주시겠어요?", "If you enjoy the game, would you rate it?" } },
        { "YesTitle", new[] { "Değerlendir", "Avaliar", "평가하기", "Rate" } },
        { "LaterTitle", new[] { "Sonra", "Mais tarde", "나중에", "Later" } },
        { "NoTitle", new[] { "Hayır, teşekkürler", "Não, obrigado", "괜찮습니다", "No, thanks" } },
        { "MyScoreShare", new[] { "Skorum", "Minha pontuação", "내 점수", "My score" } }
    };

    /// <summary>
    /// Until SetLanguage succeeds, every text comes in English.
    /// </summary>
    private static Languages current = Languages.EN;

    public static void SetLanguage(string language)
    {
        // Enum.Parse is case-sensitive and throws ArgumentException for a name not in Languages,
        // such as "en" or "DE". current is then left unchanged.
        current = (Languages)Enum.Parse(typeof(Languages), language);
    }

    public static string GetText(string key)
    {
        // A key not in the table throws KeyNotFoundException.
        return texts[key][(int)current];
    }
}
