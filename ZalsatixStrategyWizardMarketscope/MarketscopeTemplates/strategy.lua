{$MainComment$}

-- Settings copied from the parameters in Prepare; the generated code tests them.
local mAllowTrade = false;
local mAllowedSide = "Both";
local mShowAlert = false;
local mSendEmail = false;
local mEmail = "";
local mPlaySound = false;
local mReccurentSound = false;

-- The timeframe that feeds each stream, by stream.
local _gUpdatePeriods = {};
-- The history stream of each subscription, by subscription id.
local _gSubscriptions = {};
{$Local_VariableDefinition$}
{$Local_FunctionDeclaration$}

function Init()
    {$Init_PropertyDefinition$}
    strategy:type(core.Both);
    {$Init_ParameterDefinition$}
end

function Prepare(nameOnly)
    {$Prepare_Validation$}
    {$Prepare_VariableDefinition$}
    {$Prepare_VariableSetup$}
    mReccurentSound = instance.parameters.RECURRENTSOUND;
    {$Prepare_InstanceNameSetup$}
    if nameOnly then
        return;
    end
    {$Prepare_DatasourceDefinition$}
    {$Prepare_IndicatorDefinition$}
    {$Prepare_AddCommand$}
end

-- Called with the subscription id, its stream and the period that changed.
function ExtUpdate(id, source, period)
    {$Update_IndicatorUpdate$}
    {$Update_ExpressionDefinition$}
    {$Update_ActivationPointProcessing$}
end

-- Updates of the subscriptions and the commands of the strategy arrive here.
function AsyncOperationFinished(cookie, success, message)
    local stream = _gSubscriptions[cookie];
    if stream ~= nil then
        ExtUpdate(cookie, stream, stream:size() - 1);
    end
    {$HandleCommand$}
end

-- Subscribes to the prices of an instrument and timeframe; streamType "bar" gives the bar stream,
-- "open", "high", "low" or "close" one of its price streams. Updates call ExtUpdate with id.
function ExtSubscribe(id, instrument, period, isBid, streamType)
    local history = core.host:execute("getSyncHistory", instrument, period, isBid, 300, id, id + 10000);
    _gSubscriptions[id] = history;
    local stream = history;
    if streamType ~= "bar" and history:isBar() then
        stream = history[streamType];
    end
    _gUpdatePeriods[history] = period;
    _gUpdatePeriods[stream] = period;
    return stream;
end

-- The newest bar of a stream fed by a bar timeframe is still forming, so a closed bar lies one
-- period earlier.
function getClosedPeriod(stream, index)
    local period = _gUpdatePeriods[stream];
    if period ~= nil and period ~= "t1" then
        return index - 1;
    end
    return index;
end

function canCalculate(stream, index)
    return index ~= nil and index >= stream:first() and index < stream:size() and stream:hasData(index);
end

-- The tick stream itself, or for a bar stream the given stream.
function selectStream(tickStream, barStream)
    if tickStream:isBar() then
        return barStream;
    end
    return tickStream;
end

-- A bar stream gives its price stream of the given type; a tick stream is that price already.
function getTickStreamOfPriceType(source, priceType)
    if source:isBar() then
        return source[priceType];
    end
    return source;
end

local function getAccount()
    return core.host:findTable("accounts"):enumerator():next().AccountID;
end

-- Opens a market order; side is "B" or "S", amount is in lots, stop and limit are in pips (0 for
-- none).
function createTrueMarketOrder(side, amount, instrument, stop, trailing, limit)
    if (side == "B" and mAllowedSide == "Sell") or (side == "S" and mAllowedSide == "Buy") then
        return;
    end
    local account = getAccount();
    local valuemap = core.valuemap();
    valuemap.Command = "CreateOrder";
    valuemap.OrderType = "OM";
    valuemap.OfferID = core.host:findTable("offers"):find("Instrument", instrument).OfferID;
    valuemap.AcctID = account;
    valuemap.Quantity = amount * core.host:execute("getTradingProperty", "baseUnitSize", instrument, account);
    valuemap.BuySell = side;
    local sign = 1;
    if side == "S" then
        sign = -1;
    end
    if stop ~= nil and stop > 0 then
        valuemap.PegTypeStop = "M";
        valuemap.PegPriceOffsetPipsStop = -sign * stop;
        if trailing then
            valuemap.TrailStepStop = 1;
        end
    end
    if limit ~= nil and limit > 0 then
        valuemap.PegTypeLimit = "M";
        valuemap.PegPriceOffsetPipsLimit = sign * limit;
    end
    terminal:execute(200, valuemap);
end

-- Closes every open trade of the given side ("B" or "S") on the offer.
function close(side, offerId)
    local enum = core.host:findTable("trades"):enumerator();
    local row = enum:next();
    while row ~= nil do
        if row.OfferID == offerId and row.BS == side then
            local valuemap = core.valuemap();
            valuemap.Command = "CreateOrder";
            valuemap.OrderType = "CM";
            valuemap.OfferID = offerId;
            valuemap.AcctID = row.AccountID;
            valuemap.TradeID = row.TradeID;
            valuemap.Quantity = row.Lot;
            if side == "B" then
                valuemap.BuySell = "S";
            else
                valuemap.BuySell = "B";
            end
            terminal:execute(201, valuemap);
        end
        row = enum:next();
    end
end
