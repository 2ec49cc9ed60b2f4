/*
 * Sweeps one board row with a moving trigger. UsePower finds the first visible tab in the row of
 * Board.board.TokenEmFoco, puts the object there and tweens it 1200 units along x over 3.5s, and
 * Some then despawns it. Each trigger contact with a token may kill that token and spawns a
 * particle. UltimoTab stops the same tab from being handled twice in a row.
 */
using UnityEngine;

public class Power1 : MonoBehaviour
{
    public BoardTab UltimoTab;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void UsePower(Vector3 position)
    {
        SoundManager.PlaySFX("sfx_gopher", false, 0.2f);
        int _tokenLinha = Board.board.TokenEmFoco.AnexadoEm.Linha;
        int _tokenColuna = 0;

        // Scans columns from 0 upward; for example, if columns 0 and 1 are hidden and column 2 is
        // visible, the sweep starts at column 2.
        for (; _tokenColuna <= Board.board.Info.TotalColunas - 1; _tokenColuna++)
        {
            if (Board.board.Tabs[_tokenColuna, _tokenLinha].Visible)
                break;
        }

        gameObject.transform.position = Board.board.Tabs[_tokenColuna, _tokenLinha].transform.position;
        LeanTween.moveX(gameObject, Board.board.Tabs[_tokenColuna, _tokenLinha].transform.position.x + 1200f, 3.5f).setDelay(0.3f).setOnComplete(Some);
    }

    void Some()
    {
        PathologicalGames.PoolManager.Pools["BoardItems"].Despawn(transform);
    }

    void OnTriggerEnter(Collider other)
    {
        Token _token = other.GetComponent<Token>();

        // Only the most recent tab is remembered, so this blocks repeat contacts with one tab but
        // not a return to an earlier one.
        if (_token && _token.AnexadoEm != UltimoTab)
        {
            UltimoTab = _token.AnexadoEm;

            if (!_token.AnexadoEm.QuebraSeTiverAlgo() && !_token.CheckPreso())
            {
                if (_token.AnexadoEm.TokenSpecial > 0)
                    _token.AnexadoEm.KillSpecialToken();

                _token.Mata(1f);
            }

            // A particle spawns on each new tab, whether or not the token was killed, offset 0.01
            // in z from the sweeper.
            PathologicalGames.PoolManager.Pools["BoardItems"].Spawn("particle_power1", new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z + 0.01f), Quaternion.identity);
        }
    }
}
