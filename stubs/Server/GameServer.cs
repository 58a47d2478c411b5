// Stand-in for the game server (not the server): answers each request the game sends, as JSON
// text, from a small account state (gold, props, the last sign-in day, level scores) kept in a
// file under Application.persistentDataPath. It refuses with code 0 where the account lacks what
// is asked.
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

public static class GameServer
{
	public const int StartGold = 1000;
	public const int SignReward = 100;
	/// The lives the game reports with each request.
	const string Life = "2101702";

	/// Gold for three of a prop, as the panel that sells it shows: the game's buy panel its tools
	/// (bomb, brush, exchange, +5 moves), the map's store its boosters and lives.
	public static int Price(int propsId)
	{
		switch (propsId)
		{
			case 2101703: return 1000;
			case 2101708: return 3000;
			case 2101707: return 2000;
			case 2101706: return 5000;
			case 2101702: return 200;
		}
		return 300;
	}

	static int Count(JsonData acc, string id) { return acc["props"].ContainsKey(id) ? (int)acc["props"][id] : 0; }

	static string FilePath { get { return Path.Combine(Application.persistentDataPath, "server.json"); } }

	static JsonData Load()
	{
		return File.Exists(FilePath) ? JsonMapper.ToObject(File.ReadAllText(FilePath)) : NewObject();
	}

	static JsonData NewObject() { JsonData d = new JsonData(); d.SetJsonType(JsonType.Object); return d; }

	/// The account's state, made when it is first seen.
	public static JsonData Account(JsonData all, string name)
	{
		if (!all.ContainsKey(name))
		{
			JsonData a = NewObject();
			a["gold"] = StartGold;
			a["props"] = NewObject();
			a["props"]["2101701"] = 1;
			a["props"]["2101702"] = 5;
			a["lastSign"] = "";
			a["scores"] = NewObject();
			all[name] = a;
		}
		return all[name];
	}

	public static string Request(string json)
	{
		JsonData req = JsonMapper.ToObject(json);
		JsonData all = Load();
		JsonData acc = Account(all, (string)req["account"]);
		acc["props"][Life] = req["life"];
		JsonData reply = Handle((string)req["type"], req, acc);
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(FilePath, all.ToJson());
		return reply.ToJson();
	}

	static JsonData Ok(JsonData data)
	{
		JsonData r = NewObject();
		r["code"] = 1;
		r["msg"] = "";
		r["data"] = data;
		return r;
	}

	static JsonData Refuse(string msg)
	{
		JsonData r = NewObject();
		r["code"] = 0;
		r["msg"] = msg;
		return r;
	}

	/// The best scores of every account on LEVEL, highest first.
	static JsonData Rank(string level)
	{
		JsonData all = Load(), list = new JsonData();
		list.SetJsonType(JsonType.Array);
		var best = new List<KeyValuePair<string, int>>();
		foreach (string name in all.Keys)
			if (all[name]["scores"].ContainsKey(level)) best.Add(new KeyValuePair<string, int>(name, (int)all[name]["scores"][level]));
		best.Sort((a, b) => b.Value.CompareTo(a.Value));
		for (int i = 0; i < best.Count; i++)
		{
			JsonData item = NewObject();
			item["rank"] = i + 1;
			item["nickname"] = best[i].Key;
			item["score"] = best[i].Value;
			list.Add(item);
		}
		return list;
	}

	static JsonData Handle(string type, JsonData req, JsonData acc)
	{
		JsonData data = NewObject();
		switch (type)
		{
			case "INIT_DATA":
				data["gold"] = acc["gold"];
				data["props"] = acc["props"];
				data["time"] = (int)DateTimeOffset.Now.ToUnixTimeSeconds();
				data["open_admob"] = 2; // 2: an interstitial advert at each level's end
				return Ok(data);
			case "READ_LEVEL":
				return Ok(acc["scores"]);
			case "EVERYDAY_SIGN":
				string today = DateTime.Now.ToString("yyyy-MM-dd");
				if ((string)acc["lastSign"] == today) return Refuse("今天已经签到过了");
				acc["lastSign"] = today;
				acc["gold"] = (int)acc["gold"] + SignReward;
				data["reward"] = SignReward;
				data["total_gold"] = acc["gold"];
				return Ok(data);
			case "SHOW_ADMOB":
				data["msg"] = req["msg"];
				return Ok(data);
			case "PROPS_SHOWPROP":
				data["props_id"] = req["props_id"];
				data["num"] = Count(acc, req["props_id"].ToString());
				return Ok(data);
			case "PROPS_CONVERT":
				{
					string id = req["props_id"].ToString();
					int price = Price((int)req["props_id"]);
					if ((int)acc["gold"] < price) return Refuse("金币不足，需要" + price + "金币");
					acc["gold"] = (int)acc["gold"] - price;
					acc["props"][id] = Count(acc, id) + 3;
					data["props_id"] = req["props_id"];
					data["num"] = acc["props"][id];
					data["total_gold"] = acc["gold"];
					return Ok(data);
				}
			case "PROPS_DEDUCT":
				{
					string id = req["props_id"].ToString();
					int num = (int)req["num"];
					if (Count(acc, id) < num) return Refuse("道具不足");
					acc["props"][id] = Count(acc, id) - num;
					data["props_id"] = req["props_id"];
					data["num"] = acc["props"][id];
					return Ok(data);
				}
			case "PASS_LEVEL":
				string level = req["customs"].ToString();
				if (!acc["scores"].ContainsKey(level) || (int)acc["scores"][level] < (int)req["score"]) acc["scores"][level] = req["score"];
				return Ok(data);
			case "LEVEL_RANK":
				return Ok(Rank(req["customs"].ToString()));
		}
		return Refuse("unknown request " + type);
	}
}
