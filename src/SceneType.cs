/*
 * Scene kinds numbered by order from StartScene at zero to BattleScene at three.
 */
using UnityEngine;

public enum SceneType
{
	StartScene,
	LobbyScene,
	LoadingScene,
	BattleScene,
}
