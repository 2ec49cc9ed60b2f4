using UnityEngine;
using System.Collections.Generic;

public class Power3 : MonoBehaviour
{
    public List<Token> TokensToKill = new List<Token>();

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void UsePower(Vector3 _position)
    {
        gameObject.transform.eulerAngles = new Vector3(0f, 0f, 90f);
        gameObject.transform.localScale = new Vector3(2f, 1f, 1f);
        SoundManager.PlaySFX("sfx_lightnig", false, 0.0f);
        gameObject.transform.position = new Vector3(Board.board.TokenEmFoco.transform.position.x, 0, 0);

        // Iterates backwards so removing from Token.TokenList skips no entry. Tokens in the column
        // leave the shared list at once; one that survives the strike comes back in KillTokens.
        for (int _t = Token.TokenList.Count - 1; _t >= 0; _t--)
        {
            Token _token = Token.TokenList[_t];
            if (_token.AnexadoEm.Coluna == Board.board.TokenEmFoco.AnexadoEm.Coluna)
            {
                Token.TokenList.Remove(_token);
                TokensToKill.Add(_token);

                // Only plain tokens with an empty PresoPattern shake.
                if (_token.Info.TipoToken == TipoToken.Token && _token.PresoPattern == string.Empty)
                    _token.Treme(4f);
            }
        }

        // Tokens are hit 1.5 seconds later, when the shrink tween completes.
        LeanTween.scale(gameObject, Vector3.zero, 0.1f).setDelay(1.5f).setOnComplete(KillTokens);
    }

    public void KillTokens()
    {
        foreach (Token _token in TokensToKill)
        {
            if (!_token.AnexadoEm.QuebraSeTiverAlgo() && !_token.CheckPreso())
            {
                if (_token.AnexadoEm.TokenSpecial > 0)
                    _token.AnexadoEm.KillSpecialToken();

                _token.Mata(1f);
            }
            else
                Token.TokenList.Add(_token);
        }
        TokensToKill.Clear();
        // Restores scale before the object is pooled, because the tween shrank it to zero.
        gameObject.transform.localScale = Vector3.one;

        PathologicalGames.PoolManager.Pools["BoardItems"].Despawn(transform);
    }

}
