/*
 * Fills a progress bar while mining runs. Each time the bar fills, it plays the tick sound and
 * spawns an animated gold object. Running starts on the data center's game-start event and stops
 * on pause or when the chest is full.
 */
using UnityEngine;

namespace Module
{
    public class Process : MonoBehaviour
    {

        private float _process;
        private UIProgressBar _progressBar;
        public GameObject GoldObject;

        public GameObject parentGameObject;
        
        private bool GameStart;

        private void Awake()
        {
            _progressBar = transform.GetComponent<UIProgressBar>();

            GameManager.Instance.OperatorStatus.gameStartEvent += onGameStart;
            GameManager.Instance.OperatorStatus.OnGamePause += onChestFull;
            GameManager.Instance.OperatorStatus.chestFullEvent += onChestFull;
        }

        private void onGameStart()
        {
            GameStart = true;
        }

        private void onChestFull()
        {
            GameStart = false;
        }

        private void Update()
        {
            if (!GameStart) return;
            
            // TapRotationalSpeed is fills per second: at 0.5 the value rises 50 per second and
            // ticks every 2 seconds. Any excess over 100 is dropped at the reset.
            _process += Time.deltaTime * MinerGameDataCenter.Instance.TapRotationalSpeed *100;
            if (_process >= 100)
            {
                Tick();
                _process = 0;
            }

            _progressBar.value = _process/100f;
        }

        private void Tick()
        {
            Singleton<SoundManager>.Instance.playDonaldTick();
            
            // GoldObject serves as a template; each clone is activated and its fling animation is
            // enabled.
            GameObject spawnObject =Instantiate(GoldObject, parentGameObject.transform);
            spawnObject.SetActive(true);
            spawnObject.GetComponent<Animation.FlingAnimation>().enabled = true;
        }
    }
}
